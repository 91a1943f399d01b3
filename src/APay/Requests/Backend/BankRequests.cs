using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class BankCreateRequest : BaseRequest
    {
        public string bank_name { get; set; }
        public string bank_code { get; set; }
        public bool disabled { get; set; }
    }

    public class BankEditRequest : BankCreateRequest
    {
        public long id { get; set; }
    }
}
