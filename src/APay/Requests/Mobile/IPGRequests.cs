using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class DeleteCardRequest : BaseRequest
    {
        public long card_id { get; set; }
    }
}
