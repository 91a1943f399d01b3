using System.Net.Mail;

namespace APay.Common;

// SMS through the gateway, mail through SMTP, and the one-time codes sent by either.
public class Messenger(APayContext _db, HostClient _hosts, IConfiguration _configuration)
{
    private static readonly TimeSpan CodeLife = TimeSpan.FromMinutes(5);

    public async Task SendMail(string to, string subject, string body)
    {
        var smtp = _configuration.GetSection("Smtp");
        using var client = new SmtpClient(smtp["Host"], smtp.GetValue<int>("Port"));
        // On a machine without a mail server each mail lands as a file in the pickup directory.
        if (!string.IsNullOrEmpty(smtp["PickupDirectory"]))
        {
            client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
            client.PickupDirectoryLocation = Directory.CreateDirectory(smtp["PickupDirectory"]).FullName;
        }
        await client.SendMailAsync(new MailMessage(smtp["From"], to, subject, body));
    }

    // A token (no code) that allows one code to be sent to this device.
    public async Task<OneTimeCode> IssueToken(string device)
    {
        var token = _db.OneTimeCodes.Add(new OneTimeCode { reference = Guid.NewGuid().ToString("N"), device_uuid = device, expires_at = DateTime.Now.Add(CodeLife) }).Entity;
        await _db.SaveChangesAsync();
        return token;
    }

    public async Task<bool> UseToken(string token, string device)
    {
        var row = await _db.OneTimeCodes.FirstOrDefaultAsync(x => x.reference == token && x.code == null && x.device_uuid == device && !x.used);
        if (row == null || row.expires_at < DateTime.Now)
        {
            return false;
        }
        row.used = true;
        await _db.SaveChangesAsync();
        return true;
    }

    // Sends a fresh code by SMS or mail and answers with its reference.
    public async Task<BaseResponse> SendCode(string target, bool sms)
    {
        var code = SupportUtils.RandomDigits(6);
        var row = _db.OneTimeCodes.Add(new OneTimeCode { reference = Guid.NewGuid().ToString("N"), code = SupportUtils.Hash(code), target = target, expires_at = DateTime.Now.Add(CodeLife) }).Entity;
        var text = $"Your APay code is {code}. It expires in {CodeLife.TotalMinutes} minutes.";
        if (sms && await _hosts.Post("Sms", "send", new { to = target, text }) == null)
        {
            return BaseResponse.Error("The SMS could not be sent", ResponseCode.E_2005, HttpStatusCode.BadGateway);
        }
        if (!sms)
        {
            await SendMail(target, "Your APay code", text);
        }
        await _db.SaveChangesAsync();
        return BaseResponse.Success(new { row.reference, row.expires_at });
    }

    // Null when the code is right (and was sent to target, if given); else why not. A right code is used up.
    public async Task<string> CheckCode(string reference, string code, string target = null)
    {
        var row = await _db.OneTimeCodes.FirstOrDefaultAsync(x => x.reference == reference && x.code != null && (target == null || x.target == target));
        if (row == null || row.used || row.expires_at < DateTime.Now)
        {
            return "The code is unknown, used or expired";
        }
        if (!SupportUtils.VerifyHash(code, row.code))
        {
            return "Wrong code";
        }
        row.used = true;
        await _db.SaveChangesAsync();
        return null;
    }
}
