using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IBillerService
    {
        Task<BaseResponse> GetBillCategories(BaseRequest request);
        Task<BaseResponse> GetBillers(MobileGetBillersRequest request);
        Task<BaseResponse> GetWalletBalance(BaseRequest request);
        Task<BaseResponse> ValidateAccount(MobileBillerAccountValidateRequest request);
        Task<BaseResponse> GetApproximates(BillerGetApproximatesRequest request);
        Task<BaseResponse> BillPayment(MobileBillPaymentRequest request);
        Task<BaseResponse> BillPayment3DS(MobileBillPaymentRequest request);
        Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request);
        Task<BaseResponse> SaveBiller(BillerSaveRequest request);
        Task<BaseResponse> SavedBillerList(BaseRequest request);
        Task<BaseResponse> UpdateSavedBillers(BillerUpdateRequest request);
        Task<BaseResponse> DeleteBiller(BillerDeleteRequest request);
        Task<BaseResponse> GetBillerTransactions(BillerGetTransactionsRequest request);
        Task<BaseResponse> PaymentCallback3DS(long id, string input);
    }
}
