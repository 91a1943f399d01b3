using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface INewsFeedService
    {
        Task<BaseResponse> GetNews(NewsGetRequest request);
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> Save(NewsSaveRequest request);
        Task<BaseResponse> GetForEdit(GetItemForEditRequest request);
        Task<BaseResponse> Edit(NewsEditRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
    }
}
