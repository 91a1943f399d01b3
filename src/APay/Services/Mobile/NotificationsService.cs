/*
 * Gives notifications back-office create, list, edit, approval and the country list through
 * ContentService. The app asks with a country taken from the request, not from the user row, and
 * gets the approved, enabled notifications for that country or for all countries.
 */
namespace APay.Services.Mobile;

public interface INotificationsService
{
    Task<BaseResponse> GetNotificationByCountry(NotificationGetByCountryRequest request);
    Task<BaseResponse> List(BaseRequest request);
    Task<BaseResponse> Save(NotificationSaveRequest request);
    Task<BaseResponse> GetInitialCreateData(BaseRequest request);
    Task<BaseResponse> GetForEdit(GetItemForEditRequest request);
    Task<BaseResponse> Edit(NotificationEditRequest request);
    Task<BaseResponse> Approval(ApprovalRequest request);
}

public class NotificationsService(APayContext db, MakerChecker makerChecker) : ContentService<Notification, NotificationSaveRequest, NotificationEditRequest>(db, makerChecker), INotificationsService
{
    public Task<BaseResponse> GetNotificationByCountry(NotificationGetByCountryRequest request) => Published(request.country);
}
