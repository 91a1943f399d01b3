using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Backend
{
    public interface IRoleService
    {
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> GetRoleForEdit(GetItemForEditRequest request);
        Task<BaseResponse> Edit(RoleEditRequest request);
        Task<BaseResponse> GetRoleCreateInitialData(BaseRequest request);
        Task<BaseResponse> Create(RoleCreateRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
    }
}
