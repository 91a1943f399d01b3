using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class GetSettlementReportRequest : BaseRequest
    {
    }

    public class ActivityReportRequest : BaseRequest
    {
    }
}
