using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IAdvertisementService
    {
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> Save(AdvertisementSaveRequest request);
        Task<BaseResponse> GetInitialCreateData(BaseRequest request);
        Task<BaseResponse> GetForEdit(GetItemForEditRequest request);
        Task<BaseResponse> Edit(AdvertisementEditRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
        Task<BaseResponse> GetAdvertisementByCountry(AdvertisementGetByCountryRequest request);
    }
}
