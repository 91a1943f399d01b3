using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Backend
{
    public interface IBranchService
    {
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> GetBranchForEdit(GetItemForEditRequest request);
        Task<BaseResponse> Edit(BranchEditRequest request);
        Task<BaseResponse> Create(BranchCreateRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
    }
}
