using ApplicationCore.Common;
using APay.Requests.Backend;

namespace APay.Requests.Mobile
{
    public interface IIPGService
    {
        Task<BaseResponse> GetAddCardPayload(BaseRequest request);
        Task<BaseResponse> GetCardList(BaseRequest request);
        Task<BaseResponse> DeleteCard(DeleteCardRequest request);
        Task<BaseResponse> AddCardCallback(long id, string webhook);
    }
}
