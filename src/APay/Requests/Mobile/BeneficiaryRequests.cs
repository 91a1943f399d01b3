using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class BeneficiaryCreateRequest : BaseRequest
    {
    }

    public class BeneficiaryEditRequest : BaseRequest
    {
    }

    public class BeneficiaryDeleteRequest : BaseRequest
    {
    }
}
