using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services
{
    public interface INotificationService
    {
        Task<BaseResponse> CardPaymentNotification(CardPaymentNotificationRequest request);
    }
}
