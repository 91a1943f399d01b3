using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IIPGProviderService
    {
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> EnableDisable(IPGProviderEnableDisableRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
        Task<BaseResponse> GetProviderCurrencies();
        Task<BaseResponse> GetAllProviders(IPGProviderGetAllRequest request);
    }
}
