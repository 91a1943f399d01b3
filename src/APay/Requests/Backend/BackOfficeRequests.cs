/*
 * Bodies of back-office requests. Each derives from BaseRequest, whose Auth the Authorize filter
 * fills. Edit requests extend their create request with the row id, which BranchService reads to
 * choose between a new row and an edit.
 */
namespace APay.Requests.Backend;

public class AuthenticateRequest : BaseRequest
{
    public string Username { get; set; }
    public string password { get; set; }
}

public class GetItemForEditRequest : BaseRequest
{
    public long id { get; set; }
}

public class ApprovalRequest : BaseRequest
{
    public long id { get; set; }
    /// <summary>
    /// true makes a pending row APPROVED; false rejects it, restoring an edited row's approved
    /// values. remark is stored either way.
    /// </summary>
    public bool approve { get; set; }
    public string remark { get; set; }
}

public class BankCreateRequest : BaseRequest
{
    public string bank_name { get; set; }
    public string bank_code { get; set; }
    public bool disabled { get; set; }
}

public class BankEditRequest : BankCreateRequest
{
    public long id { get; set; }
}

public class BranchEditRequest : BranchCreateRequest
{
    public long id { get; set; }
}

public class BranchCreateRequest : BaseRequest
{
    public long bank_id { get; set; }
    public string branch_name { get; set; }
    public string branch_code { get; set; }
    public bool disabled { get; set; }
}

public class RoleEditRequest : RoleCreateRequest
{
    public long id { get; set; }
}

public class RoleCreateRequest : BaseRequest
{
    public string name { get; set; }
    public string permissions { get; set; }
}

/// <summary>
/// Takes platform and version, with its format check, from the app's version check request.
/// </summary>
public class AppVersionCreateRequest : Mobile.MobileVersionCheckRequest
{
    public bool force_update { get; set; }
}

public class IPGProviderEnableDisableRequest : BaseRequest
{
    public long id { get; set; }
    public bool disabled { get; set; }
}

public class IPGCurrencyListRequest : BaseRequest
{
    public long provider_id { get; set; }
}

public class IPGCurrencyCreateRequest : IPGCurrencyListRequest
{
    public string currency_code { get; set; }
    public decimal rate { get; set; }
    public decimal fee_percent { get; set; }
}

public class ActivityLogListRequest : BaseRequest
{
}

// Whole days: the services include all of to_date.
public class DateRangeRequest : BaseRequest
{
    /// <summary>
    /// Unset, it is DateTime's default, the earliest date.
    /// </summary>
    public DateTime from_date { get; set; }

    /// <summary>
    /// One day short of DateTime.MaxValue, so an omitted to_date covers every date and to_date plus
    /// one day still fits in DateTime.
    /// </summary>
    public DateTime to_date { get; set; } = DateTime.MaxValue.AddDays(-1);
}

public class GetSettlementReportRequest : DateRangeRequest
{
}

public class ActivityReportRequest : DateRangeRequest
{
    public string username { get; set; }
}

public class DashboardGetTransactionRequest : DateRangeRequest
{
    public string type { get; set; }
}

public class GetAllKycsRequest : BaseRequest
{
    public string status { get; set; }
}

public class UpdateKycStatusRequest : ApprovalRequest
{
}

public class KycCreateRequest : BaseRequest
{
    public long user_id { get; set; }
    public string remark { get; set; }
}

/// <summary>
/// AppUserService skips a null status or country filter and treats a null text as empty, which
/// matches any username.
/// </summary>
public class AppUserListRequest : BaseRequest
{
    public string status { get; set; }
    public string country { get; set; }
    public string text { get; set; }
}

public class AppUserEnableDisableRequest : BaseRequest
{
    public long id { get; set; }
    public bool disabled { get; set; }
}

public class AppUserHoldRequest : BaseRequest
{
    public long id { get; set; }
    /// <summary>
    /// A release (hold false) clears the stored reason.
    /// </summary>
    public bool hold { get; set; }
    public string reason { get; set; }
}

public class GetHoldUserRequest : BaseRequest
{
}
