/*
 * Gives news items back-office create, list, edit and approval through ContentService. The app
 * reads them with GetNews, which filters by the caller's country from their user row. If that row
 * is missing, null is passed as the country.
 */
namespace APay.Services.Mobile;

public interface INewsFeedService
{
    Task<BaseResponse> GetNews(NewsGetRequest request);
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> Save(NewsSaveRequest request);
    Task<BaseResponse> GetForEdit(GetItemForEditRequest request);
    Task<BaseResponse> Edit(NewsEditRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
}

public class NewsFeedService(APayContext db, MakerChecker makerChecker) : ContentService<News, NewsSaveRequest, NewsEditRequest>(db, makerChecker), INewsFeedService
{
    public async Task<BaseResponse> GetNews(NewsGetRequest request) => await Published((await _db.AppUsers.FindAsync(request.Auth.id))?.country);
}
