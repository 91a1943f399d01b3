using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IKycService
    {
        Task<BaseResponse> GetAllKycs(GetAllKycsRequest request);
        Task<BaseResponse> UpdateKycStatus(UpdateKycStatusRequest request);
        Task<BaseResponse> CreateKycRequest(KycCreateRequest request);
        Task<BaseResponse> ReSubmitData(KycReSubmitRequest request);
        Task<BaseResponse> GetUserKycStatus(BaseRequest request);
    }
}
