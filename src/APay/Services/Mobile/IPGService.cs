/*
 * Adding a card takes two calls. GetAddCardPayload picks the first approved, enabled IPG provider,
 * saves a PENDING card, asks the Ipg host for a session, and keeps the session id in the card's
 * token. The gateway then posts its webhook to AddCardCallback, which finds the card by id,
 * PENDING status and that session id, and replaces the token with the real one. Listing and
 * deleting see only the caller's ACTIVE cards, and deleting keeps the row.
 */
namespace APay.Requests.Mobile;

public interface IIPGService
{
    Task<BaseResponse> GetAddCardPayload(BaseRequest request);
    Task<BaseResponse> GetCardList(BaseRequest request);
    Task<BaseResponse> DeleteCard(DeleteCardRequest request);
    Task<BaseResponse> AddCardCallback(long id, string webhook);
}

// Cards are added on the gateway's page; its webhook brings the token for the pending card.
public class IPGService(APayContext _db, IConfiguration _configuration, HostClient _hosts) : IIPGService
{
    public async Task<BaseResponse> GetAddCardPayload(BaseRequest request)
    {
        var provider = await _db.IPGProviders.FirstOrDefaultAsync(x => x.status == Status.APPROVED && !x.disabled);
        if (provider == null)
        {
            return MakerChecker.NotFound<IPGProvider>();
        }
        // The card is saved before the gateway call because its generated id goes into the
        // callback URL. If the gateway cannot be reached, the card stays PENDING with no token.
        var card = _db.Cards.Add(new Card { user_id = request.Auth.id, provider_id = provider.id, status = Status.PENDING }).Entity;
        await _db.SaveChangesAsync();
        var session = await _hosts.Post("Ipg", "cards/session", new { callback_url = $"{_configuration["PublicUrl"]}api/Mobile/ipg/addCardCallback/{card.id}" });
        if (session == null)
        {
            return BaseResponse.Error("The card gateway is not available", ResponseCode.E_2005, HttpStatusCode.BadGateway);
        }
        // Until the webhook comes, the token holds the gateway session it must name.
        card.token = session.Value.GetProperty("id").GetString();
        await _db.SaveChangesAsync();
        return BaseResponse.Success(new { card_id = card.id, url = session.Value.GetProperty("url").GetString() });
    }

    public async Task<BaseResponse> AddCardCallback(long id, string webhook)
    {
        var hook = JsonDocument.Parse(webhook).RootElement;
        // If the webhook's status is not SUCCESS, it gets the same error as a webhook that matches
        // no card, and the card stays PENDING.
        var card = await _db.Cards.FirstOrDefaultAsync(x => x.id == id && x.status == Status.PENDING && x.token == hook.GetProperty("session").GetString());
        if (card == null || hook.GetProperty("status").GetString() != "SUCCESS")
        {
            return BaseResponse.Error("No pending card for this session", ResponseCode.E_2001);
        }
        card.token = hook.GetProperty("token").GetString();
        card.masked_number = hook.GetProperty("masked_number").GetString();
        card.expiry = hook.GetProperty("expiry").GetString();
        card.status = Card.ACTIVE;
        await _db.SaveChangesAsync();
        return BaseResponse.Success(card);
    }

    public async Task<BaseResponse> GetCardList(BaseRequest request) => BaseResponse.Success(await _db.Cards.Where(x => x.user_id == request.Auth.id && x.status == Card.ACTIVE).ToListAsync());

    public async Task<BaseResponse> DeleteCard(DeleteCardRequest request)
    {
        var card = await _db.Cards.FirstOrDefaultAsync(x => x.id == request.card_id && x.user_id == request.Auth.id && x.status == Card.ACTIVE);
        if (card == null)
        {
            return MakerChecker.NotFound<Card>();
        }
        // The row is kept with status DELETED, so GetCardList and the ACTIVE-card lookup in Pay no
        // longer find it.
        card.status = Card.DELETED;
        await _db.SaveChangesAsync();
        return BaseResponse.Success(new { card.id, card.status });
    }
}
