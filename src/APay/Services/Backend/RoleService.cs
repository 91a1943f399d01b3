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

public class RoleService(MakerChecker makerChecker) : ApprovableService<Role>(makerChecker), IRoleService
{
    /// <summary>
    /// This fixed set is what GetRoleCreateInitialData offers and what Create checks against.
    /// </summary>
    private static readonly string[] Permissions = "banks,branches,roles,app-users,kyc,ipg,app-versions,adverts,news,notifications,transactions,dashboard,reports,activity-log".Split(',');

    public Task<BaseResponse> GetRoleForEdit(GetItemForEditRequest request) => GetForEdit(request);

    /// <summary>
    /// An edit request reaches Create, whose cast gives the id, so the maker-checker updates that
    /// role instead of adding one.
    /// </summary>
    public Task<BaseResponse> Edit(RoleEditRequest request) => Create(request);

    /// <summary>
    /// Create rejects any comma-separated part outside Permissions. Null permissions split to one
    /// empty part, which is rejected.
    /// </summary>
    public Task<BaseResponse> GetRoleCreateInitialData(BaseRequest request) => Task.FromResult(BaseResponse.Success(Permissions));

    // Comma-separated as stored, so a role from get-for-edit can be posted back.
    public async Task<BaseResponse> Create(RoleCreateRequest request) => $"{request.permissions}".Split(',').Except(Permissions).Any() ? Invalid("Unknown permission")
        : await _makerChecker.Save<Role>(request, (request as RoleEditRequest)?.id, x => (x.name, x.permissions) = (request.name, request.permissions));
}
