/*
 * Lets an app user keep their own beneficiary accounts. Every lookup goes through Mine, which
 * limits rows to the caller. Create and Edit both end in Save, which checks the account number and
 * that the branch belongs to the given bank, with both approved.
 */
using System.Text.RegularExpressions;

namespace APay.Services.Mobile;

public interface IBeneficiaryService
{
    Task<BaseResponse> Create(BeneficiaryCreateRequest request);
    Task<BaseResponse> Edit(BeneficiaryEditRequest request);
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> Delete(BeneficiaryDeleteRequest request);
}

// The app user's own accounts to send CEFT transfers to.
public class BeneficiaryService(APayContext _db) : IBeneficiaryService
{
    public Task<BaseResponse> Create(BeneficiaryCreateRequest request) => Save(request, new Beneficiary { user_id = request.Auth.id });

    /// <summary>
    /// Another user's id finds nothing, so Save returns not found.
    /// </summary>
    public async Task<BaseResponse> Edit(BeneficiaryEditRequest request) => await Save(request, await Mine(request, request.id).FirstOrDefaultAsync());

    public async Task<BaseResponse> List(BaseRequest request) => BaseResponse.Success(await Mine(request).ToListAsync());

    // Transfers keep a copy of the account.
    public async Task<BaseResponse> Delete(BeneficiaryDeleteRequest request) => await Mine(request, request.id).ExecuteDeleteAsync() == 0 ? MakerChecker.NotFound<Beneficiary>() : BaseResponse.Success(new { request.id });

    /// <summary>
    /// Without an id, this gives all of the caller's rows.
    /// </summary>
    private IQueryable<Beneficiary> Mine(BaseRequest request, long? id = null) => _db.Beneficiaries.Where(x => x.user_id == request.Auth.id && (id == null || x.id == id));

    // A branch of an approved bank, and an account number the switch takes.
    private async Task<BaseResponse> Save(BeneficiaryCreateRequest request, Beneficiary row)
    {
        if (row == null)
        {
            return MakerChecker.NotFound<Beneficiary>();
        }
        // "12345" fails, having five digits; "0012345678" passes. The branch must match bank_id,
        // and both branch and bank must be approved.
        if (!Regex.IsMatch(request.account_no ?? "", @"^\d{6,16}$") || !await _db.Branches.AnyAsync(x => x.id == request.branch_id && x.bank_id == request.bank_id && x.status == Status.APPROVED
            && _db.Banks.Any(b => b.id == x.bank_id && b.status == Status.APPROVED)))
        {
            return BaseResponse.Error("Unknown branch or bad account number", ResponseCode.E_2001);
        }
        // Request properties with matching names are copied onto the row, so the same path adds a
        // new row or updates an existing one.
        _db.Update(row).CurrentValues.SetValues(request);
        await _db.SaveChangesAsync();
        return BaseResponse.Success(row);
    }
}
