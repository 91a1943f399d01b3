/*
 * Runs card-funded CEFT transfers and their later handling. A paid transfer's beneficiary is
 * copied into the transaction details by ToAccount, and Fulfil sends that copy to the switch.
 * Every later action goes through Change, which finds the transaction and allows the action only
 * from listed statuses. From PAID the user may request a refund or change the beneficiary, and
 * back office may retry, hold or release. Void and refund return card_amount plus fee through the
 * card gateway, from PAID, REFUND_REQUESTED or ON_HOLD, and set VOIDED or REFUNDED.
 */
using System.Text.Json.Nodes;

namespace APay.Services.Mobile;

public interface ICeftService
{
    Task<BaseResponse> GetApproximates(CeftGetApproximatesRequest request);
    Task<BaseResponse> CEFTFundTransfer(MobileCEFTPaymentRequest request);
    Task<BaseResponse> CEFTFundTransfer3DS(MobileCEFTPaymentRequest request);
    Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request);
    Task<BaseResponse> RequestRefund(CeftRequestForRefundRequest request);
    Task<BaseResponse> ChangeBeneficiary(CeftChangeBeneficiaryRequest request);
    Task<BaseResponse> GetCEFTTransactions(GetCeftTransactionsRequest request);
    Task<BaseResponse> VoidTransaction(CeftTransactionRefundRequest request);
    Task<BaseResponse> RefundTransaction(CeftTransactionRefundRequest request);
    Task<BaseResponse> MakeFundTransfer(CEFTManualFundTransferRequest request);
    Task<BaseResponse> HoldTransaction(CeftHoldTransactionRequest request);
    Task<BaseResponse> PaymentCallback3DS(long id, string input);
    Task<BaseResponse> CEFTTransactions(CEFTTransactionRequest request);
}

// LKR transfers to beneficiaries; one the CEFT switch refused stays PAID until acted on.
public class CeftService(APayContext db, IConfiguration configuration, HostClient hosts, ISequenceGenerator sequence) : PaymentServiceBase(db, configuration, hosts, sequence), ICeftService
{
    protected override string Type => "ceft";

    public Task<BaseResponse> GetApproximates(CeftGetApproximatesRequest request) => Approximate(request.provider_id, request.currency, request.amount);

    public Task<BaseResponse> CEFTFundTransfer(MobileCEFTPaymentRequest request) => ToAccount(request, request.beneficiary_id, account => Pay(request, request.amount, account, false));

    public Task<BaseResponse> CEFTFundTransfer3DS(MobileCEFTPaymentRequest request) => ToAccount(request, request.beneficiary_id, account => Pay(request, request.amount, account, true));

    /// <summary>
    /// Only the caller's own PAID transfer can move to REFUND_REQUESTED.
    /// </summary>
    public Task<BaseResponse> RequestRefund(CeftRequestForRefundRequest request) => Change(request.id, request.Auth.id, [Status.PAID], tran => Save(tran, Status.REFUND_REQUESTED, tran));

    /// <summary>
    /// The new account copy replaces the details, then Complete sends the transfer again.
    /// </summary>
    public Task<BaseResponse> ChangeBeneficiary(CeftChangeBeneficiaryRequest request) => ToAccount(request, request.beneficiary_id, account => Change(request.id, request.Auth.id, [Status.PAID], tran =>
    {
        tran.details = JsonSerializer.Serialize(account);
        return Complete(tran);
    }));

    public Task<BaseResponse> GetCEFTTransactions(GetCeftTransactionsRequest request) => List(request.status);

    public async Task<BaseResponse> CEFTTransactions(CEFTTransactionRequest request)
    {
        // Matches either the id or the reference.
        var tran = await _db.Transactions.FirstOrDefaultAsync(x => x.type == Type && (x.id == request.id || x.reference == request.reference));
        return tran == null ? MakerChecker.NotFound<Transaction>() : BaseResponse.Success(new { tran, beneficiary = JsonNode.Parse(tran.details) });
    }

    /// <summary>
    /// The gateway gets card_amount plus fee, for example 100 plus 3 gives 103. A refusal leaves
    /// the status unchanged.
    /// </summary>
    public Task<BaseResponse> VoidTransaction(CeftTransactionRefundRequest request) => GiveBack(request, "void", Status.VOIDED);

    public Task<BaseResponse> RefundTransaction(CeftTransactionRefundRequest request) => GiveBack(request, "refund", Status.REFUNDED);

    // Not ON_HOLD or REFUND_REQUESTED: those wait for a decision.
    public Task<BaseResponse> MakeFundTransfer(CEFTManualFundTransferRequest request) => Change(request.id, null, [Status.PAID], Complete);

    /// <summary>
    /// With hold true, a PAID transfer becomes ON_HOLD. With hold false, an ON_HOLD one returns to
    /// PAID.
    /// </summary>
    public Task<BaseResponse> HoldTransaction(CeftHoldTransactionRequest request) => Change(request.id, null, [request.hold ? Status.PAID : Status.ON_HOLD], tran => Save(tran, request.hold ? Status.ON_HOLD : Status.PAID, tran));

    protected override async Task<string> Fulfil(Transaction tran)
    {
        var transfer = JsonNode.Parse(tran.details);
        // Reference and amount are added to a parsed copy; the stored details stay as they were.
        transfer["reference"] = tran.reference;
        transfer["amount"] = tran.amount;
        var answer = await _hosts.Post("Ceft", "transfers", transfer);
        tran.remark = answer == null ? "Refused by the CEFT switch" : null;
        // Returns the switch's id, or null when the switch refused.
        return answer?.GetProperty("id").GetString();
    }

    // The transaction keeps this copy of the account.
    private async Task<BaseResponse> ToAccount(BaseRequest request, long id, Func<object, Task<BaseResponse>> then)
    {
        // The joins require the bank and branch rows to exist, and the owner check keeps other
        // users' beneficiaries out.
        var account = await (from x in _db.Beneficiaries where x.id == id && x.user_id == request.Auth.id
                             join bank in _db.Banks on x.bank_id equals bank.id join branch in _db.Branches on x.branch_id equals branch.id
                             select new { beneficiary_id = x.id, x.name, bank.bank_code, branch.branch_code, x.account_no }).FirstOrDefaultAsync();
        return account == null ? MakerChecker.NotFound<Beneficiary>() : await then(account);
    }

    // Only while no money has gone to the beneficiary.
    private Task<BaseResponse> GiveBack(CeftTransactionRefundRequest request, string path, string status) => Change(request.id, null, [Status.PAID, Status.REFUND_REQUESTED, Status.ON_HOLD], async tran => await _hosts.Post("Ipg", path, new { id = tran.ipg_reference, amount = tran.card_amount + tran.fee }) == null
            ? BaseResponse.Error($"Card gateway refused the {path}", ResponseCode.E_2005)
            : await Save(tran, status, tran));

    // The user's own transaction when user_id is given.
    private async Task<BaseResponse> Change(long id, long? user_id, string[] from, Func<Transaction, Task<BaseResponse>> action)
    {
        // A null user_id, used by the back-office actions, skips the owner check.
        var tran = await _db.Transactions.FirstOrDefaultAsync(x => x.id == id && x.type == Type && (user_id == null || x.user_id == user_id));
        // A missing transaction is reported as not found, before any status check.
        return tran == null ? MakerChecker.NotFound<Transaction>()
            : from.Contains(tran.status) ? await action(tran)
            : BaseResponse.Error($"Not allowed in status {tran.status}", ResponseCode.E_2001);
    }
}
