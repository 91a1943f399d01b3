using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Backend
{
    public interface IDashBoardService
    {
        Task<BaseResponse> TotalCountsAndValues();
        Task<BaseResponse> TotalTransactionValues(DashboardGetTransactionRequest request);
        Task<BaseResponse> GetTotalTransactionsByMonth();
        Task<BaseResponse> GetAppUsersByCountry();
        Task<BaseResponse> CurrencyWiseTransactionValues();
        Task<BaseResponse> OverallTransactionCounts();
        Task<BaseResponse> GetTransactionCount(DashboardGetTransactionRequest request);
        Task<BaseResponse> GetTransactionValue(DashboardGetTransactionRequest request);
    }
}
