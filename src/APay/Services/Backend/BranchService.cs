namespace APay.Services.Backend;

public interface IBranchService
{
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> GetBranchForEdit(GetItemForEditRequest request);
    Task<BaseResponse> Edit(BranchEditRequest request);
    Task<BaseResponse> Create(BranchCreateRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
}

public class BranchService(APayContext _db, MakerChecker mc) : ApprovableService<Branch>(mc), IBranchService
{
    public Task<BaseResponse> GetBranchForEdit(GetItemForEditRequest r) => GetForEdit(r);
    public Task<BaseResponse> Edit(BranchEditRequest r) => Create(r);
    public async Task<BaseResponse> Create(BranchCreateRequest r) => !await _db.Banks.AnyAsync(x => x.id == r.bank_id) ? MakerChecker.NotFound<Bank>()
        : await _mc.Save<Branch>(r, (r as BranchEditRequest)?.id ?? 0, x => (x.bank_id, x.branch_name, x.branch_code, x.disabled) = (r.bank_id, r.branch_name, r.branch_code, r.disabled));
}
