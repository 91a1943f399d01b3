using ApplicationCore.Common;

namespace APay.Requests.Backend
{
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
}
