using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class AuthenticateRequest : BaseRequest
    {
        public string Username { get; set; }
        public string password { get; set; }
    }
}
