/*
 * Entity classes for the database tables. Rows that go through maker-checker derive from
 * Approvable, which brings id, status, remark, creator, approver and the last approved values.
 * System.Text.Json skips the JsonIgnore properties, so PINs, security answers, card tokens and
 * approved values stay out of serialized output. Timestamps that default to DateTime.Now take the
 * server's local time when the object is built, not when it is saved.
 */
using System.Text.Json.Serialization;

namespace ApplicationCore.Persistence;

// A row that goes through maker-checker approval.
public interface IApprovable
{
    long id { get; set; }
    string status { get; set; }
    string remark { get; set; }
    string created_by { get; set; }
    string approved_by { get; set; }
    string approved_values { get; set; }
}

public abstract class Approvable : IApprovable
{
    public long id { get; set; }
    public string status { get; set; }
    public string remark { get; set; }
    public string created_by { get; set; }
    public string approved_by { get; set; }

    // The row as last approved (JSON), while an edit of it waits.
    [JsonIgnore]
    public string approved_values { get; set; }
}

public class BackendUser : Approvable
{
    public string username { get; set; }
    /// <summary>
    /// Unlike AppUser.pin this carries no JsonIgnore, so it is written out whenever a BackendUser
    /// is serialized.
    /// </summary>
    public string password { get; set; }
    public string name { get; set; }
    public string email { get; set; }
    /// <summary>
    /// Id of a Role row, kept as a plain column with no foreign key in the model.
    /// </summary>
    public long role_id { get; set; }
    public bool disabled { get; set; }
}

public class Role : Approvable
{
    public string name { get; set; }
    public string permissions { get; set; }
}

public class ActivityLog
{
    public long id { get; set; }
    public string type { get; set; }
    public string description { get; set; }
    public string username { get; set; }
    public DateTime created_at { get; set; } = DateTime.Now;
}

/// <summary>
/// A named counter: name is its key, set in the context, so each name has one row holding its
/// current value.
/// </summary>
public class Sequence
{
    public string name { get; set; }
    public long value { get; set; }
}

public class Country
{
    public long id { get; set; }
    public string name { get; set; }
    public string code { get; set; }
    public string dial_code { get; set; }
    public string currency_code { get; set; }
}

public class Currency
{
    public long id { get; set; }
    public string code { get; set; }
    public string name { get; set; }
}

public class SecurityQuestion
{
    public long id { get; set; }
    public string question { get; set; }
}

/// <summary>
/// A setting stored by key; key is the primary key, so each key appears once.
/// </summary>
public class Configuration
{
    public string key { get; set; }
    public string value { get; set; }
}

public class AppUser : Approvable
{
    /// <summary>
    /// Unique among app users through the context's index; devices are linked to a user by this
    /// value, not by id.
    /// </summary>
    public string username { get; set; }
    public string first_name { get; set; }
    public string last_name { get; set; }
    public string dial_code { get; set; }
    public string phone_no { get; set; }
    public string email { get; set; }
    public string address_line1 { get; set; }
    public string address_line2 { get; set; }
    public string city { get; set; }
    public string country { get; set; }
    public string default_language { get; set; }

    /// <summary>
    /// Skipped when serialized, as is security_answer below, so neither stored value goes out with
    /// an AppUser.
    /// </summary>
    [JsonIgnore]
    public string pin { get; set; }
    public long security_question_id { get; set; }

    [JsonIgnore]
    public string security_answer { get; set; }
    public bool disabled { get; set; }
    public bool hold { get; set; }
    public string hold_reason { get; set; }
    public DateTime created_at { get; set; } = DateTime.Now;
}

public class Kyc
{
    public long id { get; set; }
    /// <summary>
    /// Unique through the context's index, so each app user has at most one Kyc row.
    /// </summary>
    public long user_id { get; set; }
    public string status { get; set; }
    public string remark { get; set; }
    public string front_image { get; set; }
    public string back_image { get; set; }
    public string selfie_image { get; set; }
    public string updated_by { get; set; }
    public DateTime updated_at { get; set; } = DateTime.Now;
}

public class Device
{
    public long id { get; set; }
    public string device_uuid { get; set; }
    /// <summary>
    /// Matched against AppUser.username; NotificationService posts for every device whose username
    /// belongs to the transaction's owner.
    /// </summary>
    public string username { get; set; }
    public string platform { get; set; }
    /// <summary>
    /// Sent to the push host as the address of each notification.
    /// </summary>
    public string push_token { get; set; }
    public string public_key { get; set; }
}

// An OTP (code hashed) or, with no code, a token that allows one OTP to be sent.
public class OneTimeCode
{
    public long id { get; set; }
    /// <summary>
    /// Unique through the context's index, so one reference names at most one row.
    /// </summary>
    public string reference { get; set; }
    public string code { get; set; }
    public string device_uuid { get; set; }
    public string target { get; set; }
    public DateTime expires_at { get; set; }
    public bool used { get; set; }
}

public class Bank : Approvable
{
    public string bank_name { get; set; }
    public string bank_code { get; set; }
    public bool disabled { get; set; }
}

public class Branch : Approvable
{
    /// <summary>
    /// Id of the owning Bank; a plain column with no foreign key in the model.
    /// </summary>
    public long bank_id { get; set; }
    public string branch_name { get; set; }
    public string branch_code { get; set; }
    public bool disabled { get; set; }
}

public class AppVersion : Approvable
{
    public string platform { get; set; }
    public string version { get; set; }
    public bool force_update { get; set; }
}

public class IPGProvider : Approvable
{
    public string name { get; set; }
    public string code { get; set; }
    public bool disabled { get; set; }
}

// rate: LKR per unit of the currency; fee_percent: charged on the card amount.
public class IPGCurrency : Approvable
{
    public long provider_id { get; set; }
    public string currency_code { get; set; }
    public decimal rate { get; set; }
    public decimal fee_percent { get; set; }
}

public class Advertisement : Approvable
{
    public string title { get; set; }
    public string country { get; set; }
    public string image { get; set; }
    public string url { get; set; }
    public bool disabled { get; set; }
}

public class News : Approvable
{
    public string title { get; set; }
    public string content { get; set; }
    public string country { get; set; }
    public bool disabled { get; set; }
}

public class Notification : Approvable
{
    public string title { get; set; }
    public string message { get; set; }
    public string country { get; set; }
    public bool disabled { get; set; }
}

public class Card
{
    /// <summary>
    /// status is a plain string, so nothing in the model limits it to these two values.
    /// </summary>
    public const string ACTIVE = "ACTIVE";
    public const string DELETED = "DELETED";

    public long id { get; set; }
    public long user_id { get; set; }
    /// <summary>
    /// Id of an IPGProvider row.
    /// </summary>
    public long provider_id { get; set; }

    // The gateway's token: it never leaves the API.
    [JsonIgnore]
    public string token { get; set; }
    public string masked_number { get; set; }
    public string expiry { get; set; }
    public string status { get; set; }
    public DateTime created_at { get; set; } = DateTime.Now;
}

public class Beneficiary
{
    public long id { get; set; }
    public long user_id { get; set; }
    public string name { get; set; }
    /// <summary>
    /// Ids of a Bank and a Branch; nothing in the model checks that the branch belongs to that
    /// bank.
    /// </summary>
    public long bank_id { get; set; }
    public long branch_id { get; set; }
    public string account_no { get; set; }
    public string nickname { get; set; }
}

// One payment of any kind: amount is in LKR, card_amount and fee in the card currency; details holds the kind's own fields as JSON.
public class Transaction
{
    public long id { get; set; }
    /// <summary>
    /// Unique through the context's index; a second row with the same reference fails on save.
    /// </summary>
    public string reference { get; set; }
    /// <summary>
    /// TranHistoryService counts "ceft" as CEFT history and every other value as other history.
    /// </summary>
    public string type { get; set; }
    /// <summary>
    /// Id of the owning AppUser; history queries filter on it and notifications compare it with the
    /// request's ChannelID.
    /// </summary>
    public long user_id { get; set; }
    public long card_id { get; set; }
    public decimal amount { get; set; }
    public string currency { get; set; }
    public decimal card_amount { get; set; }
    public decimal fee { get; set; }
    /// <summary>
    /// Put as it stands into the push message text.
    /// </summary>
    public string status { get; set; }
    public string ipg_reference { get; set; }
    public string host_reference { get; set; }
    public string details { get; set; }
    public string remark { get; set; }
    public DateTime created_at { get; set; } = DateTime.Now;
    /// <summary>
    /// Set only when the object is built; nothing in the model refreshes it on save.
    /// </summary>
    public DateTime updated_at { get; set; } = DateTime.Now;
}

public class SavedBiller
{
    public long id { get; set; }
    public long user_id { get; set; }
    public string biller_code { get; set; }
    public string account_no { get; set; }
    public string nickname { get; set; }
}

public class Patient
{
    public long id { get; set; }
    public long user_id { get; set; }
    public string name { get; set; }
    public string phone { get; set; }
    public string email { get; set; }
    public string nic { get; set; }
}

public class Report
{
    public long id { get; set; }
    public string type { get; set; }
    public DateTime from_date { get; set; }
    public DateTime to_date { get; set; }
    public string content { get; set; }
    public string created_by { get; set; }
    public DateTime created_at { get; set; } = DateTime.Now;
}
