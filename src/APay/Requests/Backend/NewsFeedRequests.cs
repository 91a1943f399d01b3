using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class NewsSaveRequest : BaseRequest
    {
    }

    public class NewsEditRequest : BaseRequest
    {
    }
}
