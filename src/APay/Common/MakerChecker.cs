namespace APay.Common;

// The maker-checker steps every approvable row shares; each records the activity.
public class MakerChecker(APayContext _db, IActivityLogService _activity)
{
    public async Task<BaseResponse> List<T>(BaseRequest request, IQueryable<T> rows = null) where T : class, IApprovable
    {
        await _activity.Info(ActivityTypes.VIEW, $"list {typeof(T).Name}", request.Auth.Username);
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

    // Creates (no id) or edits a row: either way it waits, PENDING, for a checker.
    public async Task<BaseResponse> Save<T>(BaseRequest request, long? id, Action<T> apply) where T : class, IApprovable, new()
    {
        var row = id == null ? _db.Set<T>().Add(new T()).Entity : await _db.Set<T>().FindAsync(id);
        if (row == null)
        {
            return NotFound<T>();
        }
        apply(row);
        row.status = Status.PENDING;
        row.created_by = request.Auth.Username;
        (row.approved_by, row.remark) = (null, null);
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
        row.status = request.approve ? Status.APPROVED : Status.REJECTED;
        row.approved_by = request.Auth.Username;
        row.remark = request.remark;
        await _db.SaveChangesAsync();
        await _activity.Info(ActivityTypes.APPROVE, $"{row.status} {typeof(T).Name} {row.id}", request.Auth.Username);
        return BaseResponse.Success(new { row.id, row.status });
    }

    public static BaseResponse NotFound<T>() => BaseResponse.Error($"{typeof(T).Name} not found", ResponseCode.E_2004);
}
