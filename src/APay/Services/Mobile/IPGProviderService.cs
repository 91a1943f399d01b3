/*
 * Lets back office enable or disable card gateway providers, and gives the app only approved,
 * enabled providers and their approved currencies.
 */
namespace APay.Services.Mobile;

public interface IIPGProviderService
{
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> EnableDisable(IPGProviderEnableDisableRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
    Task<BaseResponse> GetProviderCurrencies();
    Task<BaseResponse> GetAllProviders(IPGProviderGetAllRequest request);
}

public class IPGProviderService(APayContext _db, MakerChecker makerChecker) : ApprovableService<IPGProvider>(makerChecker), IIPGProviderService
{
    /// <summary>
    /// Only the disabled flag changes, and it passes through approval.
    /// </summary>
    public Task<BaseResponse> EnableDisable(IPGProviderEnableDisableRequest request) => _makerChecker.Save<IPGProvider>(request, request.id, x => x.disabled = request.disabled);

    /// <summary>
    /// A currency appears only if it is approved and its provider passes Usable.
    /// </summary>
    public async Task<BaseResponse> GetProviderCurrencies() => BaseResponse.Success(await _db.IPGCurrencies.Where(x => x.status == Status.APPROVED && Usable().Any(p => p.id == x.provider_id)).ToListAsync());

    public async Task<BaseResponse> GetAllProviders(IPGProviderGetAllRequest request) => BaseResponse.Success(await Usable().ToListAsync());

    /// <summary>
    /// The single rule for a usable provider, shared by both app lists.
    /// </summary>
    private IQueryable<IPGProvider> Usable() => _db.IPGProviders.Where(x => x.status == Status.APPROVED && !x.disabled);
}
