namespace APay.Services.Mobile;

public interface IIPGCurrencyService
{
    Task<BaseResponse> List(IPGCurrencyListRequest request);
    Task<BaseResponse> Save(IPGCurrencyCreateRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
}

public class IPGCurrencyService(APayContext _db, MakerChecker mc) : ApprovableService<IPGCurrency>(mc), IIPGCurrencyService
{
    public Task<BaseResponse> List(IPGCurrencyListRequest r) => _mc.List(r, _db.IPGCurrencies.Where(x => x.provider_id == r.provider_id));
    public async Task<BaseResponse> Save(IPGCurrencyCreateRequest r) => r.rate <= 0 || !await _db.IPGProviders.AnyAsync(x => x.id == r.provider_id) || !await _db.Currencies.AnyAsync(x => x.code == r.currency_code)
        ? Invalid("Bad provider, currency or rate")
        : await _mc.Save<IPGCurrency>(r, (await _db.IPGCurrencies.FirstOrDefaultAsync(x => x.provider_id == r.provider_id && x.currency_code == r.currency_code))?.id ?? 0,
            x => (x.provider_id, x.currency_code, x.rate, x.fee_percent) = (r.provider_id, r.currency_code, r.rate, r.fee_percent));
}
