using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IThyagaService
    {
        Task<BaseResponse> GetApproximates(ThyagaGetApproximatesRequest request);
        Task<BaseResponse> GetProducts(BaseRequest request);
        Task<BaseResponse> PlaceOrder(ThyagaPlaceOrderRequest request);
        Task<BaseResponse> PlaceOrder3DS(ThyagaPlaceOrderRequest request);
        Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request);
        Task<BaseResponse> GetThyagaTransactions(ThyagaGetTransactionsRequest request);
        Task<BaseResponse> PaymentCallback3DS(long id, string input);
    }
}
