/*
 * Adds a card through the gateway page and checks what the API stores and shows, and that the
 * add-card callback rejects a session it did not issue.
 */
using System.Net.Http.Json;
using Xunit;

namespace API.Tests;

public class CardTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    [Fact]
    public async Task CardAddedOnTheGatewayPageIsListedAndDeleted()
    {
        var token = _api.AppUserToken("carduser");
        var (status, added) = await _api.AddCard(token);
        Assert.Equal(200, status);
        // The mask keeps the first six and the last four digits.
        Assert.Equal("411111******1111", added.GetProperty("data").GetProperty("masked_number").GetString());

        var (_, list) = await _api.Post("/api/Mobile/ipg/cardList", new { }, token);
        var card = Assert.Single(list.GetProperty("data").EnumerateArray());
        // Card list entries must not carry the gateway token.
        Assert.False(card.TryGetProperty("token", out _));

        var other = _api.AppUserToken("otheruser");
        var id = card.GetProperty("id").GetInt64();
        // Deleting a card needs its owner; another user's token gets 404.
        Assert.Equal(404, (await _api.Post("/api/Mobile/ipg/deleteCard", new { card_id = id }, other)).Status);
        Assert.Equal(200, (await _api.Post("/api/Mobile/ipg/deleteCard", new { card_id = id }, token)).Status);
        Assert.Empty((await _api.Post("/api/Mobile/ipg/cardList", new { }, token)).Body.GetProperty("data").EnumerateArray());
    }

    [Fact]
    public async Task CallbackForAnotherSessionIsRefused()
    {
        var token = _api.AppUserToken("forger");
        var (_, payload) = await _api.Post("/api/Mobile/ipg/addCardPayload", new { }, token);
        var id = payload.GetProperty("data").GetProperty("card_id").GetInt64();
        var client = _api.CreateClient();
        // The callback is posted directly for a real card id but with a guessed session, and the
        // error code E_2001 must appear in the reply.
        var response = await client.PostAsync($"/api/Mobile/ipg/addCardCallback/{id}", JsonContent.Create(new { session = "ses_guess", token = "tok_x", masked_number = "4111", expiry = "12/29", status = "SUCCESS" }));
        Assert.Contains("E_2001", await response.Content.ReadAsStringAsync());
    }
}
