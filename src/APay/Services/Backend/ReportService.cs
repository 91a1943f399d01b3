using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Backend
{
    public interface IReportService
    {
        Task<BaseResponse> GetSettlementReport(GetSettlementReportRequest request);
        Task<BaseResponse> GetInstantCeftSettlementReport(GetSettlementReportRequest request);
        Task<BaseResponse> GenerateCEFTSettlementReport(BaseRequest request);
        Task<BaseResponse> GenerateInstantCEFTSettlementReport(BaseRequest request);
        Task<BaseResponse> GetActivityLogReport(ActivityReportRequest request);
    }
}
