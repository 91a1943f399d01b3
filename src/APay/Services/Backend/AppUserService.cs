using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Backend
{
    public interface IAppUserService
    {
        Task<BaseResponse> List(AppUserListRequest request);
        Task<BaseResponse> EnableDisable(AppUserEnableDisableRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
        Task<BaseResponse> holdAppUser(AppUserHoldRequest request);
        Task<BaseResponse> GETHoldUserList(GetHoldUserRequest request);
    }
}
