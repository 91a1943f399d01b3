using ApplicationCore.Common;

namespace APay.Requests.Backend
{
    public class GetAllKycsRequest : BaseRequest
    {
    }

    public class UpdateKycStatusRequest : BaseRequest
    {
    }

    public class KycCreateRequest : BaseRequest
    {
    }
}
