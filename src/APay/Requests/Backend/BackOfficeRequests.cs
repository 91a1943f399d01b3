using ApplicationCore.Common;

namespace APay.Requests.Backend
{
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

    public class BranchEditRequest : BaseRequest
    {
    }

    public class BranchCreateRequest : BaseRequest
    {
    }

    public class RoleEditRequest : BaseRequest
    {
    }

    public class RoleCreateRequest : BaseRequest
    {
    }

    public class AppVersionCreateRequest : BaseRequest
    {
    }

    public class IPGProviderEnableDisableRequest : BaseRequest
    {
    }

    public class IPGCurrencyListRequest : BaseRequest
    {
    }

    public class IPGCurrencyCreateRequest : BaseRequest
    {
    }

    public class ActivityLogListRequest : BaseRequest
    {
    }

    // Whole days: the services include all of to_date.
    public class DateRangeRequest : BaseRequest
    {
        public DateTime from_date { get; set; }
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
    }

    public class UpdateKycStatusRequest : BaseRequest
    {
    }

    public class KycCreateRequest : BaseRequest
    {
    }

    public class AppUserListRequest : BaseRequest
    {
    }

    public class AppUserEnableDisableRequest : BaseRequest
    {
    }

    public class AppUserHoldRequest : BaseRequest
    {
    }

    public class GetHoldUserRequest : BaseRequest
    {
    }
}
