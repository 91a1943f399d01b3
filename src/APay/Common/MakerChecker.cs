/*
 * A row moves from a maker's Save, which leaves it PENDING, to another user's Approve, which makes
 * it APPROVED or REJECTED. For a rejected edit, Approve instead restores the last approved values
 * from the approved_values JSON snapshot. Each step works on the scoped APayContext and logs
 * through IActivityLogService after its own save; NotFound is also used by other services.
 */
namespace APay.Common;

// The maker-checker steps every approvable row shares; each records the activity.
public class MakerChecker(APayContext _db, IActivityLogService _activity)
{
    public async Task<BaseResponse> List<T>(BaseRequest request, IQueryable<T> rows = null) where T : class, IApprovable
    {
        await _activity.Info(ActivityTypes.VIEW, $"list {typeof(T).Name}", request.Auth.Username);
        // rows lets a caller pass a filtered query, as AppUserService does; without it the whole
        // table is listed, newest id first.
        return BaseResponse.Success(await (rows ?? _db.Set<T>()).OrderByDescending(x => x.id).ToListAsync());
    }

    public async Task<BaseResponse> GetForEdit<T>(GetItemForEditRequest request) where T : class, IApprovable
    {
        var row = await _db.Set<T>().FindAsync(request.id);
        if (row == null)
        {
            return NotFound<T>();
        }
        await _activity.Info(ActivityTypes.VIEW, $"get {typeof(T).Name} {row.id} for edit", request.Auth.Username);
        return BaseResponse.Success(row);
    }

    // Creates (no id) or edits a row: either way it waits, PENDING, for a checker. An edit of an
    // approved row keeps its values, for a rejection to put back.
    public async Task<BaseResponse> Save<T>(BaseRequest request, long? id, Action<T> apply) where T : class, IApprovable, new()
    {
        var row = id == null ? _db.Set<T>().Add(new T()).Entity : await _db.Set<T>().FindAsync(id);
        if (row == null)
        {
            return NotFound<T>();
        }
        // The snapshot is taken only from an APPROVED row and before apply, so a second edit of a
        // still-pending row keeps the older approved values.
        if (row.status == Status.APPROVED)
        {
            row.approved_values = JsonSerializer.Serialize(row);
        }
        apply(row);
        row.status = Status.PENDING;
        row.created_by = request.Auth.Username;
        (row.approved_by, row.remark) = (null, null);
        // Saving before logging gives a new row its database id for the log text.
        await _db.SaveChangesAsync();
        await _activity.Info(id == null ? ActivityTypes.CREATE : ActivityTypes.EDIT, $"{typeof(T).Name} {row.id}", request.Auth.Username);
        return BaseResponse.Success(row);
    }

    public async Task<BaseResponse> Approve<T>(ApprovalRequest request) where T : class, IApprovable
    {
        var row = await _db.Set<T>().FindAsync(request.id);
        if (row == null)
        {
            return NotFound<T>();
        }
        if (row.status != Status.PENDING)
        {
            return BaseResponse.Error($"{typeof(T).Name} is not pending approval", ResponseCode.E_2001);
        }
        if (row.created_by == request.Auth.Username)
        {
            return BaseResponse.Error("The maker cannot approve their own change", ResponseCode.E_2003);
        }
        var status = request.approve ? Status.APPROVED : Status.REJECTED;
        // Example: an approved branch named A is edited to B and then rejected. SetValues copies
        // the whole snapshot back, so the row is again A, APPROVED, with its earlier maker and
        // approver. A rejected new row has no snapshot and becomes REJECTED.
        if (!request.approve && row.approved_values != null)
        {
            // The app sees the row as it was before the rejected edit.
            _db.Entry(row).CurrentValues.SetValues(JsonSerializer.Deserialize<T>(row.approved_values));
        }
        else
        {
            (row.status, row.approved_by) = (status, request.Auth.Username);
        }
        // Set after the restore so the checker's remark survives it. The answer reports the
        // decision, which can differ from the row's restored status.
        row.remark = request.remark;
        await _db.SaveChangesAsync();
        await _activity.Info(ActivityTypes.APPROVE, $"{status} {typeof(T).Name} {row.id}", request.Auth.Username);
        return BaseResponse.Success(new { row.id, status });
    }

    public static BaseResponse NotFound<T>() => BaseResponse.Error($"{typeof(T).Name} not found", ResponseCode.E_2004);
}
