/*
 * Keeps per-provider currency rates through the maker-checker. Save keeps one row per provider and
 * currency pair.
 */
namespace APay.Services.Mobile;

public interface IIPGCurrencyService
{
    Task<BaseResponse> List(IPGCurrencyListRequest request);
    Task<BaseResponse> Save(IPGCurrencyCreateRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
}

public class IPGCurrencyService(APayContext _db, MakerChecker makerChecker) : ApprovableService<IPGCurrency>(makerChecker), IIPGCurrencyService
{
    /// <summary>
    /// Only the given provider's currencies are listed.
    /// </summary>
    public Task<BaseResponse> List(IPGCurrencyListRequest request) => _makerChecker.List(request, _db.IPGCurrencies.Where(x => x.provider_id == request.provider_id));

    /// <summary>
    /// The rate must be above zero, and the provider and currency must exist. An existing pair
    /// supplies its id, so saving again edits that row.
    /// </summary>
    public async Task<BaseResponse> Save(IPGCurrencyCreateRequest request) => request.rate <= 0 || !await _db.IPGProviders.AnyAsync(x => x.id == request.provider_id) || !await _db.Currencies.AnyAsync(x => x.code == request.currency_code)
        ? Invalid("Bad provider, currency or rate")
        : await _makerChecker.Save<IPGCurrency>(request, (await _db.IPGCurrencies.FirstOrDefaultAsync(x => x.provider_id == request.provider_id && x.currency_code == request.currency_code))?.id,
            x => (x.provider_id, x.currency_code, x.rate, x.fee_percent) = (request.provider_id, request.currency_code, request.rate, request.fee_percent));
}
