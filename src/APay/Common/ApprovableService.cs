namespace APay.Common;

public abstract class ApprovableService<T>(MakerChecker mc) where T : class, IApprovable
{
    protected readonly MakerChecker _mc = mc;
    public Task<BaseResponse> List(BaseRequest r) => _mc.List<T>(r);
    public Task<BaseResponse> GetForEdit(GetItemForEditRequest r) => _mc.GetForEdit<T>(r);
    public Task<BaseResponse> Approval(ApprovalRequest r) => _mc.Approve<T>(r);
    protected static BaseResponse Invalid(string message) => BaseResponse.Error(message, ResponseCode.E_2001);
}
