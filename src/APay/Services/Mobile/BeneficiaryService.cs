using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IBeneficiaryService
    {
        Task<BaseResponse> Create(BeneficiaryCreateRequest request);
        Task<BaseResponse> Edit(BeneficiaryEditRequest request);
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> Delete(BeneficiaryDeleteRequest request);
    }
}
