using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IMobileUserService
    {
        Task<BaseResponse> CheckUniqueFields(MobileCheckUniqueFieldsRequest request);
        Task<BaseResponse> CheckUserStatus(MobileCheckUserStatusRequest request);
        Task<BaseResponse> Register(MobileRegisterRequest request);
        Task<BaseResponse> InitialPINChangeData(MobileInitialPINChangeRequest request);
        Task<BaseResponse> PINChange1(MobilePINChangeRequest1 request);
        Task<BaseResponse> PINChange2(MobilePINChangeRequest2 request);
        Task<BaseResponse> PINChange3(MobilePINChangeRequest3 request);
    }
}
