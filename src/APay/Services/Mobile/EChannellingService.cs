using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IEChannellingService
    {
        Task<BaseResponse> GetInitialData(BaseRequest request);
        Task<BaseResponse> GetDoctorList(EChannellingDoctorListRequest request);
        Task<BaseResponse> GetSessionList(EChannellingSessionsRequest request);
        Task<BaseResponse> GetAppointmentData(EChannellingGetAppointmentDataRequest request);
        Task<BaseResponse> GetApproxymate(EChannellingGetApproxymateRequest request);
        Task<BaseResponse> BookAppointment(EChannellingBookingRequest request);
        Task<BaseResponse> BookAppointment3DS(EChannellingBookingRequest request);
        Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request);
        Task<BaseResponse> SavePatient(EChannellingSavePatientRequest request);
        Task<BaseResponse> GetPatients(BaseRequest request);
        Task<BaseResponse> EditPatient(EChannellingEditPatientRequest request);
        Task<BaseResponse> DeletePatient(EChannellingDeletePatientRequest request);
        Task<BaseResponse> GetEchannellingTransactions(EchannellingTransactionsRequest request);
        Task<BaseResponse> PaymentCallback3DS(long id, string input);
    }
}
