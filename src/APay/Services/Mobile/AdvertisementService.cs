/*
 * Stores advertisement images and lists published adverts. Shared content handling comes from
 * ContentService. The Save override first writes the uploaded image under the web root, then
 * passes the stored URL to the base save so it lands on the row.
 */
namespace APay.Services.Mobile;

public interface IAdvertisementService
{
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> Save(AdvertisementSaveRequest request);
    Task<BaseResponse> GetInitialCreateData(BaseRequest request);
    Task<BaseResponse> GetForEdit(GetItemForEditRequest request);
    Task<BaseResponse> Edit(AdvertisementEditRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
    Task<BaseResponse> GetAdvertisementByCountry(AdvertisementGetByCountryRequest request);
}

public class AdvertisementService(APayContext db, MakerChecker makerChecker, IWebHostEnvironment _environment) : ContentService<Advertisement, AdvertisementSaveRequest, AdvertisementEditRequest>(db, makerChecker), IAdvertisementService
{
    public Task<BaseResponse> GetAdvertisementByCountry(AdvertisementGetByCountryRequest request) => Published(request.country);

    // wwwroot holds the image for the app to load.
    protected override async Task<BaseResponse> Save(AdvertisementSaveRequest request, long? id, Action<Advertisement> more)
    {
        // A new GUID in "N" form plus the upload's extension, for example ".png", gives a unique
        // file name.
        var url = $"/adverts/{Guid.NewGuid():N}{Path.GetExtension(request.image.FileName)}";
        // The image is written before the row is saved.
        await using var file = File.Create(_environment.WebRootPath + url);
        await request.image.CopyToAsync(file);
        // The URL is set after the base save copies the request fields.
        return await base.Save(request, id, x => x.image = url);
    }
}
