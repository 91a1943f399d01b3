namespace ApplicationCore.Persistence
{
    // A row that goes through maker-checker approval.
    public interface IApprovable
    {
        long id { get; set; }
        string status { get; set; }
        string remark { get; set; }
        string created_by { get; set; }
        string approved_by { get; set; }
    }

    public class BackendUser : IApprovable
    {
        public long id { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        public long role_id { get; set; }
        public bool disabled { get; set; }
        public string status { get; set; }
        public string remark { get; set; }
        public string created_by { get; set; }
        public string approved_by { get; set; }
    }

    public class Role : IApprovable
    {
        public long id { get; set; }
        public string name { get; set; }
        public string permissions { get; set; }
        public string status { get; set; }
        public string remark { get; set; }
        public string created_by { get; set; }
        public string approved_by { get; set; }
    }

    public class ActivityLog
    {
        public long id { get; set; }
        public string type { get; set; }
        public string description { get; set; }
        public string username { get; set; }
        public DateTime created_at { get; set; } = DateTime.Now;
    }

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

    public class Configuration
    {
        public string key { get; set; }
        public string value { get; set; }
    }

    public class AppUser : IApprovable
    {
        public long id { get; set; }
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
        public string pin { get; set; }
        public long security_question_id { get; set; }
        public string security_answer { get; set; }
        public bool disabled { get; set; }
        public bool hold { get; set; }
        public string hold_reason { get; set; }
        public string status { get; set; }
        public string remark { get; set; }
        public string created_by { get; set; }
        public string approved_by { get; set; }
        public DateTime created_at { get; set; } = DateTime.Now;
    }

    public class Kyc
    {
        public long id { get; set; }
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
        public string username { get; set; }
        public string platform { get; set; }
        public string push_token { get; set; }
        public string public_key { get; set; }
    }

    // An OTP (code hashed) or, with no code, a token that allows one OTP to be sent.
    public class OneTimeCode
    {
        public long id { get; set; }
        public string reference { get; set; }
        public string code { get; set; }
        public string device_uuid { get; set; }
        public string target { get; set; }
        public DateTime expires_at { get; set; }
        public bool used { get; set; }
    }
}
