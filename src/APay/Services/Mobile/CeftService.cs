using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface ICeftService
    {
        Task<BaseResponse> GetApproximates(CeftGetApproximatesRequest request);
        Task<BaseResponse> CEFTFundTransfer(MobileCEFTPaymentRequest request);
        Task<BaseResponse> CEFTFundTransfer3DS(MobileCEFTPaymentRequest request);
        Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request);
        Task<BaseResponse> RequestRefund(CeftRequestForRefundRequest request);
        Task<BaseResponse> ChangeBeneficiary(CeftChangeBeneficiaryRequest request);
        Task<BaseResponse> GetCEFTTransactions(GetCeftTransactionsRequest request);
        Task<BaseResponse> VoidTransaction(CeftTransactionRefundRequest request);
        Task<BaseResponse> RefundTransaction(CeftTransactionRefundRequest request);
        Task<BaseResponse> MakeFundTransfer(CEFTManualFundTransferRequest request);
        Task<BaseResponse> HoldTransaction(CeftHoldTransactionRequest request);
        Task<BaseResponse> PaymentCallback3DS(long id, string input);
        Task<BaseResponse> CEFTTransactions(CEFTTransactionRequest request);
    }
}
