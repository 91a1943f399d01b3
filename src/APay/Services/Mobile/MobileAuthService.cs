using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IMobileAuthService
    {
        Task<BaseResponse> Authenticate(MobileAuthRequest request);
        Task<BaseResponse> ValidatePIN(MobileValidatePinRequest request);
        Task<BaseResponse> RefreshJwtToken(BaseRequest request);
    }
}
