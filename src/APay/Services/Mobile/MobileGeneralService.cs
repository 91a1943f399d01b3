using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IMobileGeneralService
    {
        Task<BaseResponse> GetAllCurrencies(BaseRequest request);
        Task<BaseResponse> GetCountries(BaseRequest request);
        Task<BaseResponse> GetOTPToken(OTPTokenRequest request);
        Task<BaseResponse> SendOTP1(MobileOtpRequest1 request);
        Task<BaseResponse> SendOTP2(MobileOtpRequest2 request);
        Task<BaseResponse> VerifyOTP(MobileOtpVerificationRequest request);
        Task<BaseResponse> SaveDevice(MobileSaveDeviceRequest request);
        Task<BaseResponse> CheckDevice(MobileDeviceCheckRequest request);
        Task<BaseResponse> SaveDeviceKeys(MobileSaveDeviceKeysRequest request);
        Task<BaseResponse> GetSecurityQuestions(BaseRequest request);
        Task<BaseResponse> GetConfigurations(BaseRequest request);
        Task<BaseResponse> SendTestMail();
    }
}
