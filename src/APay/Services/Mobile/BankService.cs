using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Requests.Mobile;

namespace APay.Services.Mobile
{
    public interface IBankService
    {
        Task<BaseResponse> List(BaseRequest request);
        Task<BaseResponse> GetForEdit(GetItemForEditRequest request);
        Task<BaseResponse> Edit(BankEditRequest request);
        Task<BaseResponse> Create(BankCreateRequest request);
        Task<BaseResponse> Approval(ApprovalRequest request);
        Task<BaseResponse> GetAllBanks(BaseRequest request);
    }
}
