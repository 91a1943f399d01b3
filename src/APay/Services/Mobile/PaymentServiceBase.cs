namespace APay.Services.Mobile;

// What every kind of payment shares: pricing, the card gateway charge or 3DS start, the 3DS
// callback, the final status and the calls to outside hosts. Each kind adds its fulfilment.
public abstract class PaymentServiceBase(APayContext db, IConfiguration configuration, HostClient hosts, ISequenceGenerator sequence)
{
    protected readonly APayContext _db = db;
    protected readonly IConfiguration _configuration = configuration;
    protected readonly HostClient _hosts = hosts;
    protected readonly ISequenceGenerator _sequence = sequence;

    // "ceft", "bill", "thyaga" or "echannelling": the Transaction.type and the callback's type.
    protected abstract string Type { get; }

    // Delivers what was paid for at the kind's host: the host's reference, or null with
    // tran.remark saying why it failed.
    protected abstract Task<string> Fulfil(Transaction tran);

    // The card amount and fee for an LKR amount, from the approved currency rate of an approved, enabled provider.
    public async Task<BaseResponse> Approximate(long provider_id, string currency, decimal amount)
    {
        var rate = await _db.IPGCurrencies.FirstOrDefaultAsync(x => x.provider_id == provider_id && x.currency_code == currency && x.status == Status.APPROVED
            && _db.IPGProviders.Any(p => p.id == provider_id && p.status == Status.APPROVED && !p.disabled));
        if (rate == null || amount <= 0)
        {
            return BaseResponse.Error("No rate for this currency, or no amount", ResponseCode.E_2001);
        }
        var card_amount = Math.Round(amount / rate.rate, 2, MidpointRounding.AwayFromZero);
        var fee = Math.Round(card_amount * rate.fee_percent / 100, 2, MidpointRounding.AwayFromZero);
        return BaseResponse.Success(new { amount, currency, rate = rate.rate, card_amount, fee, total = card_amount + fee });
    }

    // Records a PENDING transaction and charges the card by token, or starts the 3DS page.
    protected async Task<BaseResponse> Pay(PaymentRequest request, decimal amount, object details, bool threeDS)
    {
        var card = await _db.Cards.FirstOrDefaultAsync(x => x.id == request.card_id && x.user_id == request.Auth.id && x.status == Card.ACTIVE);
        if (card == null)
        {
            return MakerChecker.NotFound<Card>();
        }
        var price = await Approximate(card.provider_id, request.currency, amount);
        if (price.StatusCode != 200)
        {
            return price;
        }
        var priced = JsonSerializer.SerializeToElement(price.Data);
        var tran = _db.Transactions.Add(new Transaction
        {
            reference = $"{Type.ToUpper()}{await _sequence.Next("transaction"):D8}",
            type = Type,
            user_id = request.Auth.id,
            card_id = card.id,
            amount = amount,
            currency = request.currency,
            card_amount = priced.GetProperty("card_amount").GetDecimal(),
            fee = priced.GetProperty("fee").GetDecimal(),
            status = Status.PENDING,
            details = JsonSerializer.Serialize(details)
        }).Entity;
        await _db.SaveChangesAsync();

        var charge = new { token = card.token, amount = tran.card_amount + tran.fee, tran.currency, tran.reference };
        if (threeDS)
        {
            var returnUrl = $"{_configuration["PublicUrl"]}api/Transaction/paymentCallback3DS?type={Type}&id={tran.id}&uid={tran.user_id}";
            var page = await _hosts.Post("Ipg", "3ds", new { charge.token, charge.amount, charge.currency, charge.reference, return_url = returnUrl });
            tran.ipg_reference = page?.GetProperty("id").GetString();
            return await Save(tran, page == null ? Status.FAILED : Status.PENDING, new { tran.id, tran.reference, url = page?.GetProperty("url").GetString() });
        }
        var paid = await _hosts.Post("Ipg", "charge", charge);
        tran.ipg_reference = paid?.GetProperty("id").GetString();
        return paid == null ? await Save(tran, Status.FAILED, tran) : await Complete(tran);
    }

    // The gateway's 3DS result (decoded JSON); the payment itself is confirmed with the gateway.
    public async Task<BaseResponse> PaymentCallback3DS(long id, string input)
    {
        var tran = await _db.Transactions.FirstOrDefaultAsync(x => x.id == id && x.type == Type);
        if (tran == null)
        {
            return MakerChecker.NotFound<Transaction>();
        }
        if (tran.status != Status.PENDING || JsonDocument.Parse(input).RootElement.GetProperty("id").GetString() != tran.ipg_reference)
        {
            return BaseResponse.Error("Transaction is not waiting for this payment", ResponseCode.E_2001);
        }
        var payment = await _hosts.Get("Ipg", $"payments/{tran.ipg_reference}");
        if (payment?.GetProperty("status").GetString() != "APPROVED")
        {
            return await Save(tran, Status.FAILED, tran);
        }
        return await Complete(tran);
    }

    public async Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request)
    {
        var tran = await _db.Transactions.FirstOrDefaultAsync(x => x.id == request.id && x.type == Type && x.user_id == request.Auth.id);
        return tran == null ? MakerChecker.NotFound<Transaction>() : BaseResponse.Success(tran);
    }

    // Marks a paid transaction and delivers it; it stays PAID when the host fails.
    protected async Task<BaseResponse> Complete(Transaction tran)
    {
        tran.status = Status.PAID;
        tran.host_reference = await Fulfil(tran);
        return await Save(tran, tran.host_reference == null ? Status.PAID : Status.COMPLETED, tran);
    }

    protected async Task<BaseResponse> Save(Transaction tran, string status, object data)
    {
        tran.status = status;
        tran.updated_at = DateTime.Now;
        await _db.SaveChangesAsync();
        return status == Status.FAILED ? BaseResponse.GenerateResponse(data, ResponseCode.E_2005, HttpStatusCode.UnprocessableEntity) : BaseResponse.Success(data);
    }

    // The back office's list of this kind's transactions, newest first, optionally by status.
    protected async Task<BaseResponse> List(string status) => BaseResponse.Success(await _db.Transactions.Where(x => x.type == Type && (status == null || x.status == status)).OrderByDescending(x => x.id).ToListAsync());
}
