namespace APay.Services.Backend;

public interface IRoleService
{
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> GetRoleForEdit(GetItemForEditRequest request);
    Task<BaseResponse> Edit(RoleEditRequest request);
    Task<BaseResponse> GetRoleCreateInitialData(BaseRequest request);
    Task<BaseResponse> Create(RoleCreateRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
}

public class RoleService(MakerChecker mc) : ApprovableService<Role>(mc), IRoleService
{
    private static readonly string[] Permissions = "banks,branches,roles,app-users,kyc,ipg,app-versions,adverts,news,notifications,transactions,dashboard,reports,activity-log".Split(',');
    public Task<BaseResponse> GetRoleForEdit(GetItemForEditRequest r) => GetForEdit(r);
    public Task<BaseResponse> Edit(RoleEditRequest r) => Create(r);
    public Task<BaseResponse> GetRoleCreateInitialData(BaseRequest r) => Task.FromResult(BaseResponse.Success(Permissions));
    // Comma-separated as stored, so a role from get-for-edit can be posted back.
    public async Task<BaseResponse> Create(RoleCreateRequest r) => $"{r.permissions}".Split(',').Except(Permissions).Any() ? Invalid("Unknown permission")
        : await _mc.Save<Role>(r, (r as RoleEditRequest)?.id ?? 0, x => (x.name, x.permissions) = (r.name, r.permissions));
}
