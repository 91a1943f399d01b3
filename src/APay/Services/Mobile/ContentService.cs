namespace APay.Services.Mobile;

// Shared by adverts, news and notifications.
public abstract class ContentService<T, TSave, TEdit>(APayContext db, MakerChecker makerChecker) : ApprovableService<T>(makerChecker)
    where T : class, IApprovable, new() where TSave : ContentRequest where TEdit : TSave
{
    protected readonly APayContext _db = db;

    public Task<BaseResponse> Save(TSave request) => Save(request, null);

    public Task<BaseResponse> Edit(TEdit request) => Save(request, request.id);

    public async Task<BaseResponse> GetInitialCreateData(BaseRequest request) => BaseResponse.Success(await _db.Countries.ToListAsync());

    // Copies request fields but id onto row fields of the same name and type.
    protected virtual Task<BaseResponse> Save(TSave request, long? id, Action<T> more = null) => _makerChecker.Save<T>(request, id, row =>
    {
        foreach (var field in typeof(TSave).GetProperties().Where(x => x.Name != "id"))
        {
            typeof(T).GetProperty(field.Name, field.PropertyType)?.SetValue(row, field.GetValue(request));
        }
        more?.Invoke(row);
    });

    // Approved, enabled rows for the country or for all.
    protected async Task<BaseResponse> Published(string country) => BaseResponse.Success(await _db.Set<T>()
        .Where(x => x.status == Status.APPROVED && !EF.Property<bool>(x, "disabled") && (EF.Property<string>(x, "country") ?? country) == country).ToListAsync());
}
