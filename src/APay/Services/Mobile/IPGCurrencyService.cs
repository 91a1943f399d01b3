using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IIPGCurrencyService
    {
        Task<BaseResponse> List(IPGCurrencyListRequest request);
        Task<BaseResponse> Save(IPGCurrencyCreateRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
    }
}
