/*
 * Runs the same maker-checker script over news, notifications and adverts, then checks that a
 * payment callback pushes the payment status to the user's device.
 */
using System.Net.Http.Json;
using ApplicationCore.Persistence;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace API.Tests;

public class ContentTests(ApiFactory _api) : IClassFixture<ApiFactory>
{
    // Step: user (0 maker, 1 checker, 2 app) + route.
    [Theory, InlineData("NewsFeed", "news", "404404"), InlineData("Notifications", "notifications", "200404"), InlineData("Advertisement", "advertisements", "200+")]
    public async Task AppSeesApprovedEnabledRows(string area, string route, string tail)
    {
        string[] users = [await _api.BackendToken(), await _api.BackendToken("checker", "Checker@123"), _api.AppUserToken(route)];
        string seen = "", answer = "";
        // Each step adds + to seen when the reply contains the title, and otherwise the status
        // code; for example, 0approve gives 403 because the maker cannot approve.
        foreach (var step in "0create 0list 0get-for-edit 1approve 2 0edit 2 0approve 1approve 2 0initial-create-data 0get-by-country".Split())
        {
            var form = new MultipartFormDataContent { { new ByteArrayContent([1]), "image", "a.png" } };
            // Only the create step sends disabled true, so the app sees nothing until the edit,
            // which re-enables the row, is approved.
            var row = new Dictionary<string, object> { ["id"] = 1, ["approve"] = true, ["title"] = area, ["disabled"] = step == "0create" };
            row.ToList().ForEach(x => form.Add(new StringContent($"{x.Value}"), x.Key));
            var client = _api.CreateClient();
            client.DefaultRequestHeaders.Authorization = new("Bearer", users[step[0] - '0']);
            // Advert create and edit are sent as multipart with a one-byte image; every other step
            // is sent as JSON.
            var reply = await client.PostAsync(step == "2" ? "/api/Mobile/" + route : $"/api/{area}/{step[1..]}",
                step is "0create" or "0edit" && area[0] == 'A' ? form : JsonContent.Create(row));
            answer = (int)reply.StatusCode + await reply.Content.ReadAsStringAsync();
            seen += answer.Contains(area) ? "+" : answer[..3];
        }
        Assert.Equal("+++200200+200403200+" + tail, seen);
        if (route[0] == 'a')
        {
            // The /adv path in the last reply must serve back the single byte that was uploaded.
            Assert.Equal([1], await _api.CreateClient().GetByteArrayAsync(answer.Split('"').First(x => x.StartsWith("/adv"))));
        }
    }

    [Fact]
    public async Task PaymentStatusIsPushed()
    {
        var db = _api.Services.CreateScope().ServiceProvider.GetService<APayContext>();
        db.AddRange(new AppUser { id = 9, username = "p" }, new Device { username = "p", push_token = "p" }, new Transaction { id = 9, user_id = 9, status = "PAID" });
        db.SaveChanges();
        await _api.CreateClient().PostAsync("/api/Transaction/paymentCallback3DS?type=x&id=9&uid=9", null);
        // The push must go to device token p, and the transaction has no amount set, which gives
        // LKR 0.00.
        Assert.Contains("LKR 0.00: PAID", (await _api.GetStub("/push/messages/p")).ToString());
    }
}
