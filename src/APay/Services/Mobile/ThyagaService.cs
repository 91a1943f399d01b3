/*
 * Relays Thyaga catalogue calls to the host named by Type and wraps the answers as BaseResponse
 * results. An order first posts the request to the host's product path, reads the price from the
 * answer and passes it with the order fields to the base class's Pay, with or without 3DS. Fulfil
 * later posts the transaction's stored details to the orders path under its reference and returns
 * the voucher code.
 */
namespace APay.Services.Mobile;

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

public class ThyagaService(APayContext db, IConfiguration configuration, HostClient hosts, ISequenceGenerator sequence) : CatalogueService(db, configuration, hosts, sequence), IThyagaService
{
    protected override string Type => "thyaga";

    public Task<BaseResponse> GetProducts(BaseRequest request) => Relay("products", request);

    public Task<BaseResponse> GetApproximates(ThyagaGetApproximatesRequest request) => Approximate(request.provider_id, request.currency, request.amount);

    public Task<BaseResponse> PlaceOrder(ThyagaPlaceOrderRequest request) => Order(request, false);

    public Task<BaseResponse> PlaceOrder3DS(ThyagaPlaceOrderRequest request) => Order(request, true);

    public Task<BaseResponse> GetThyagaTransactions(ThyagaGetTransactionsRequest request) => List(request.status);

    protected override Task<string> Fulfil(Transaction tran) => Deliver(tran, "orders", "voucher_code");

    /// <summary>
    /// Only product_code, recipient_name, recipient_mobile and message go on to Pay, and lkr is the
    /// price read by Priced, so a product priced 2500 reaches Pay as 2500.
    /// </summary>
    private Task<BaseResponse> Order(ThyagaPlaceOrderRequest request, bool threeDS) => Priced("product", request, lkr => Pay(request, lkr, new { request.product_code, request.recipient_name, request.recipient_mobile, request.message }, threeDS));
}

// Shared host steps: Type names the host (keys ignore case).
public abstract class CatalogueService(APayContext db, IConfiguration configuration, HostClient hosts, ISequenceGenerator sequence) : PaymentServiceBase(db, configuration, hosts, sequence)
{
    protected async Task<BaseResponse> Relay(string path, object body)
    {
        var answer = await _hosts.Post(Type, path, body);
        // A null answer becomes an E_2005 error naming the host, and any other answer is returned
        // as the success data.
        return answer == null ? BaseResponse.Error($"{Type} failed", ResponseCode.E_2005) : BaseResponse.Success(answer);
    }

    protected async Task<BaseResponse> Priced(string path, object body, Func<decimal, Task<BaseResponse>> then)
    {
        var item = await Relay(path, body);
        // A failed relay is returned unchanged and then is never called. Otherwise Data must be a
        // JsonElement with a numeric price, or the cast, GetProperty or GetDecimal throws.
        return item.StatusCode != 200 ? item : await then(((JsonElement)item.Data).GetProperty("price").GetDecimal());
    }

    protected async Task<string> Deliver(Transaction tran, string path, string field)
    {
        var answer = await _hosts.Post(Type, $"{path}/{tran.reference}", JsonDocument.Parse(tran.details).RootElement);
        // A success clears the remark, so a later successful delivery removes an earlier failure
        // note.
        tran.remark = answer == null ? $"{Type} failed" : null;
        // Gives null when the host failed, and GetProperty throws KeyNotFoundException when the
        // field is missing.
        return answer?.GetProperty(field).ToString();
    }
}
