using ApplicationCore.Common;

namespace APay.Requests.Mobile
{
    public class EChannellingDoctorListRequest : BaseRequest
    {
    }

    public class EChannellingSessionsRequest : BaseRequest
    {
    }

    public class EChannellingGetAppointmentDataRequest : BaseRequest
    {
    }

    public class EChannellingGetApproxymateRequest : BaseRequest
    {
    }

    public class EChannellingBookingRequest : BaseRequest
    {
    }

    public class EChannellingSavePatientRequest : BaseRequest
    {
    }

    public class EChannellingEditPatientRequest : BaseRequest
    {
    }

    public class EChannellingDeletePatientRequest : BaseRequest
    {
    }
}
