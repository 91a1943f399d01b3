/*
 * Writes and lists activity log entries: each Info saves at once, and List returns every entry
 * newest id first.
 */
namespace APay.Services.Backend;

public interface IActivityLogService
{
    Task Info(string type, string description, string username);
    Task<BaseResponse> List(ActivityLogListRequest request);
}

public class ActivityLogService(APayContext _db) : IActivityLogService
{
    public async Task Info(string type, string description, string username)
    {
        _db.ActivityLogs.Add(new ActivityLog { type = type, description = description, username = username });
        // The context is scoped, so this save also writes any other pending change on it.
        await _db.SaveChangesAsync();
    }

    public async Task<BaseResponse> List(ActivityLogListRequest request) => BaseResponse.Success(await _db.ActivityLogs.OrderByDescending(x => x.id).ToListAsync());
}
