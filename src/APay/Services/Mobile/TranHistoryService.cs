using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface ITranHistoryService
    {
        Task<BaseResponse> CEFTHistory(MobileGetTranHistoryRequest request);
        Task<BaseResponse> OtherHistory(MobileGetTranHistoryRequest request);
    }
}
