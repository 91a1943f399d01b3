/*
 * Checks that a transaction belongs to the requesting channel, then posts its status line through
 * the host client for each of the owner's devices and returns that line.
 */
namespace APay.Services;

public interface INotificationService
{
    Task<BaseResponse> CardPaymentNotification(CardPaymentNotificationRequest request);
}

// Pushes a card payment's status to its user's devices.
public class NotificationService(APayContext _db, HostClient _hosts) : INotificationService
{
    public async Task<BaseResponse> CardPaymentNotification(CardPaymentNotificationRequest request)
    {
        var tran = await _db.Transactions.FindAsync(request.TranID);
        // A missing transaction and another user's transaction both give the same not-found
        // answer.
        if (tran == null || tran.user_id.ToString() != request.ChannelID)
        {
            return MakerChecker.NotFound<Transaction>();
        }
        var body = $"Payment {tran.reference} of LKR {tran.amount:N2}: {tran.status}";
        // Devices are matched to the owner by username, since a device row holds no user id.
        foreach (var device in await _db.Devices.Where(x => _db.AppUsers.Any(u => u.id == tran.user_id && u.username == x.username)).ToListAsync())
        {
            await _hosts.Post("Push", "send", new { device.push_token, body });
        }
        return BaseResponse.Success(body);
    }
}
