/*
 * Maintains banks through the maker-checker and serves the app its bank list, with branches nested
 * under each bank.
 */
namespace APay.Services.Mobile;

public interface IBankService
{
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> GetForEdit(GetItemForEditRequest request);
    Task<BaseResponse> Edit(BankEditRequest request);
    Task<BaseResponse> Create(BankCreateRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
    Task<BaseResponse> GetAllBanks(BaseRequest request);
}

public class BankService(APayContext _db, MakerChecker makerChecker) : ApprovableService<Bank>(makerChecker), IBankService
{
    /// <summary>
    /// Edit shares Create; the cast there supplies the id.
    /// </summary>
    public Task<BaseResponse> Edit(BankEditRequest request) => Create(request);

    // Only an edit request carries an id.
    public Task<BaseResponse> Create(BankCreateRequest request) => _makerChecker.Save<Bank>(request, (request as BankEditRequest)?.id, x => (x.bank_name, x.bank_code, x.disabled) = (request.bank_name, request.bank_code, request.disabled));

    /// <summary>
    /// Only approved, enabled banks and branches appear. A bank with no usable branch still appears
    /// with an empty list.
    /// </summary>
    public async Task<BaseResponse> GetAllBanks(BaseRequest request) => BaseResponse.Success(await _db.Banks.Where(x => x.status == Status.APPROVED && !x.disabled)
        .Select(b => new { b.id, b.bank_name, b.bank_code, branches = _db.Branches.Where(x => x.bank_id == b.id && x.status == Status.APPROVED && !x.disabled).ToList() }).ToListAsync());
}
