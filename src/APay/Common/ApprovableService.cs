/*
 * Base for the services of one approvable row type. Its list, fetch-for-edit and approval actions
 * forward to MakerChecker with T, and derived services such as BranchService add create and edit.
 */
namespace APay.Common;

public abstract class ApprovableService<T>(MakerChecker makerChecker) where T : class, IApprovable
{
    protected readonly MakerChecker _makerChecker = makerChecker;

    public Task<BaseResponse> List(BaseRequest request) => _makerChecker.List<T>(request);

    public Task<BaseResponse> GetForEdit(GetItemForEditRequest request) => _makerChecker.GetForEdit<T>(request);

    public Task<BaseResponse> Approval(ApprovalRequest request) => _makerChecker.Approve<T>(request);

    protected static BaseResponse Invalid(string message) => BaseResponse.Error(message, ResponseCode.E_2001);
}
