using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class CardPaymentNotificationRequest : BaseRequest
    {
        public string ChannelID { get; set; }
        public long TranID { get; set; }
    }
}
