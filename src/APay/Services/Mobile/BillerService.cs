/*
 * Pays bills through the biller aggregator, and keeps each user's saved billers. Reads go through
 * Ask, which turns a null host answer into an E_2005 error. PayBill validates the account and
 * reads the wallet balance before calling the base Pay, so the card is not charged for a rejected
 * bill or an amount above the balance. Once the payment is taken, Fulfil posts the stored bill
 * details to the aggregator and returns its reference. Saved billers are scoped to the caller
 * through Mine.
 */
namespace APay.Services.Mobile;

public interface IBillerService
{
    Task<BaseResponse> GetBillCategories(BaseRequest request);
    Task<BaseResponse> GetBillers(MobileGetBillersRequest request);
    Task<BaseResponse> GetWalletBalance(BaseRequest request);
    Task<BaseResponse> ValidateAccount(MobileBillerAccountValidateRequest request);
    Task<BaseResponse> GetApproximates(BillerGetApproximatesRequest request);
    Task<BaseResponse> BillPayment(MobileBillPaymentRequest request);
    Task<BaseResponse> BillPayment3DS(MobileBillPaymentRequest request);
    Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request);
    Task<BaseResponse> SaveBiller(BillerSaveRequest request);
    Task<BaseResponse> SavedBillerList(BaseRequest request);
    Task<BaseResponse> UpdateSavedBillers(BillerUpdateRequest request);
    Task<BaseResponse> DeleteBiller(BillerDeleteRequest request);
    Task<BaseResponse> GetBillerTransactions(BillerGetTransactionsRequest request);
    Task<BaseResponse> PaymentCallback3DS(long id, string input);
}

// Bills are paid by card, then from APay's wallet at the biller aggregator.
public class BillerService(APayContext db, IConfiguration configuration, HostClient hosts, ISequenceGenerator sequence) : PaymentServiceBase(db, configuration, hosts, sequence), IBillerService
{
    protected override string Type => "bill";

    public Task<BaseResponse> GetBillCategories(BaseRequest request) => Ask("categories");

    /// <summary>
    /// A null category is sent as an empty value, and the text is escaped for the query string.
    /// </summary>
    public Task<BaseResponse> GetBillers(MobileGetBillersRequest request) => Ask($"billers?category={Uri.EscapeDataString(request.category ?? "")}");

    public Task<BaseResponse> GetWalletBalance(BaseRequest request) => Ask("wallet");

    public Task<BaseResponse> ValidateAccount(MobileBillerAccountValidateRequest request) => Ask("validate", new { request.biller_code, request.account_no });

    public Task<BaseResponse> GetApproximates(BillerGetApproximatesRequest request) => Approximate(request.provider_id, request.currency, request.amount);

    public Task<BaseResponse> BillPayment(MobileBillPaymentRequest request) => PayBill(request, false);

    public Task<BaseResponse> BillPayment3DS(MobileBillPaymentRequest request) => PayBill(request, true);

    public Task<BaseResponse> SaveBiller(BillerSaveRequest request) => Keep(new SavedBiller { user_id = request.Auth.id }, request);

    public async Task<BaseResponse> SavedBillerList(BaseRequest request) => BaseResponse.Success(await _db.SavedBillers.Where(x => x.user_id == request.Auth.id).ToListAsync());

    /// <summary>
    /// A row belonging to another user is not found, so it is never updated.
    /// </summary>
    public async Task<BaseResponse> UpdateSavedBillers(BillerUpdateRequest request) => await Mine(request.id, request).FirstOrDefaultAsync() is SavedBiller row ? await Keep(row, request) : MakerChecker.NotFound<SavedBiller>();

    /// <summary>
    /// The delete runs in the database. A count of zero means no row of the caller's matched.
    /// </summary>
    public async Task<BaseResponse> DeleteBiller(BillerDeleteRequest request) => await Mine(request.id, request).ExecuteDeleteAsync() == 0 ? MakerChecker.NotFound<SavedBiller>() : BaseResponse.Success(new { request.id });

    public Task<BaseResponse> GetBillerTransactions(BillerGetTransactionsRequest request) => List(request.status);

    /// <summary>
    /// The details stored at payment time are sent as the body.
    /// </summary>
    protected override async Task<string> Fulfil(Transaction tran)
    {
        var paid = await _hosts.Post("Biller", "pay", JsonDocument.Parse(tran.details).RootElement);
        // A success clears any remark left by an earlier refusal.
        tran.remark = paid == null ? "Refused by the biller aggregator" : null;
        // Null means the aggregator refused, and the remark says so.
        return paid?.GetProperty("reference").GetString();
    }

    // Checked before the card is charged.
    private async Task<BaseResponse> PayBill(MobileBillPaymentRequest request, bool threeDS)
    {
        // The same object is validated and then stored as the transaction details that Fulfil
        // sends.
        var bill = new { request.biller_code, request.account_no, request.amount };
        var check = await Ask("validate", bill);
        var wallet = await _hosts.Get("Biller", "wallet");
        // Checks run in order: a failed validation is returned as it stands, then the wallet
        // balance is checked, and only then is the card charged.
        return check.StatusCode != 200 ? check
            : request.amount > wallet?.GetProperty("balance").GetDecimal() ? BaseResponse.Error("Amount above the wallet balance", ResponseCode.E_2001)
            : await Pay(request, request.amount, bill, threeDS);
    }

    private async Task<BaseResponse> Ask(string path, object body = null)
    {
        // A path without a body is sent as GET; one with a body is sent as POST.
        var answer = await (body == null ? _hosts.Get("Biller", path) : _hosts.Post("Biller", path, body));
        return answer == null ? BaseResponse.Error("The biller aggregator refused", ResponseCode.E_2005) : BaseResponse.Success(answer.Value);
    }

    private async Task<BaseResponse> Keep(SavedBiller row, BillerSaveRequest request)
    {
        (row.biller_code, row.account_no, row.nickname) = (request.biller_code, request.account_no, request.nickname);
        // The same path inserts a new saved biller or updates one of the caller's.
        _db.Update(row);
        await _db.SaveChangesAsync();
        return BaseResponse.Success(row);
    }

    private IQueryable<SavedBiller> Mine(long id, BaseRequest request) => _db.SavedBillers.Where(x => x.id == id && x.user_id == request.Auth.id);
}
