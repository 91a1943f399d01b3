/*
 * Maker-checker handling of branches: List and Approval come from ApprovableService,
 * GetBranchForEdit maps to GetForEdit, and Edit reuses Create.
 */
namespace APay.Services.Backend;

public interface IBranchService
{
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> GetBranchForEdit(GetItemForEditRequest request);
    Task<BaseResponse> Edit(BranchEditRequest request);
    Task<BaseResponse> Create(BranchCreateRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
}

public class BranchService(APayContext _db, MakerChecker makerChecker) : ApprovableService<Branch>(makerChecker), IBranchService
{
    public Task<BaseResponse> GetBranchForEdit(GetItemForEditRequest request) => GetForEdit(request);

    public Task<BaseResponse> Edit(BranchEditRequest request) => Create(request);

    /// <summary>
    /// The bank is checked first, so a wrong bank_id answers Bank not found even on an edit. The id
    /// is null for a plain create, which makes a new row, and is the edit request's id for an edit.
    /// </summary>
    public async Task<BaseResponse> Create(BranchCreateRequest request) => !await _db.Banks.AnyAsync(x => x.id == request.bank_id) ? MakerChecker.NotFound<Bank>()
        : await _makerChecker.Save<Branch>(request, (request as BranchEditRequest)?.id, x => (x.bank_id, x.branch_name, x.branch_code, x.disabled) = (request.bank_id, request.branch_name, request.branch_code, request.disabled));
}
