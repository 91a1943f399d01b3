using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class ThyagaGetApproximatesRequest : BaseRequest
    {
    }

    public class ThyagaPlaceOrderRequest : BaseRequest
    {
    }
}
