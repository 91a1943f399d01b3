using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IAppVersionService
    {
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> Create(AppVersionCreateRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
        Task<BaseResponse> CheckVersion(MobileVersionCheckRequest request);
    }
}
