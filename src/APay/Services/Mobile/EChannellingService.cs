/*
 * Books doctor appointments paid by card and keeps each user's patients. Lookups are passed to
 * Relay by path. GetApproxymate and Book get the session fee through Priced and pass it on. Book
 * charges that fee with the session id and the patient's contact and NIC as details, and Fulfil
 * hands the transaction to Deliver with "bookings" and "appointment_no". Patients are scoped to
 * the caller through Own, and Change turns a null patient into not found.
 */
namespace APay.Services.Mobile;

public interface IEChannellingService
{
    Task<BaseResponse> GetInitialData(BaseRequest request);
    Task<BaseResponse> GetDoctorList(EChannellingDoctorListRequest request);
    Task<BaseResponse> GetSessionList(EChannellingSessionsRequest request);
    Task<BaseResponse> GetAppointmentData(EChannellingGetAppointmentDataRequest request);
    Task<BaseResponse> GetApproxymate(EChannellingGetApproxymateRequest request);
    Task<BaseResponse> BookAppointment(EChannellingBookingRequest request);
    Task<BaseResponse> BookAppointment3DS(EChannellingBookingRequest request);
    Task<BaseResponse> GetFinalTransactionStatus(GetFinalTransactionStatusRequest request);
    Task<BaseResponse> SavePatient(EChannellingSavePatientRequest request);
    Task<BaseResponse> GetPatients(BaseRequest request);
    Task<BaseResponse> EditPatient(EChannellingEditPatientRequest request);
    Task<BaseResponse> DeletePatient(EChannellingDeletePatientRequest request);
    Task<BaseResponse> GetEchannellingTransactions(EchannellingTransactionsRequest request);
    Task<BaseResponse> PaymentCallback3DS(long id, string input);
}

public class EChannellingService(APayContext db, IConfiguration configuration, HostClient hosts, ISequenceGenerator sequence) : CatalogueService(db, configuration, hosts, sequence), IEChannellingService
{
    protected override string Type => "echannelling";

    public Task<BaseResponse> GetInitialData(BaseRequest request) => Relay("initial", request);

    public Task<BaseResponse> GetDoctorList(EChannellingDoctorListRequest request) => Relay("doctors", request);

    public Task<BaseResponse> GetSessionList(EChannellingSessionsRequest request) => Relay("sessions", request);

    public Task<BaseResponse> GetAppointmentData(EChannellingGetAppointmentDataRequest request) => Relay("session", request);

    /// <summary>
    /// The session fee from Priced is the amount that gets approximated.
    /// </summary>
    public Task<BaseResponse> GetApproxymate(EChannellingGetApproxymateRequest request) => Priced("session", request, fee => Approximate(request.provider_id, request.currency, fee));

    public Task<BaseResponse> BookAppointment(EChannellingBookingRequest request) => Book(request, false);

    public Task<BaseResponse> BookAppointment3DS(EChannellingBookingRequest request) => Book(request, true);

    public Task<BaseResponse> GetEchannellingTransactions(EchannellingTransactionsRequest request) => List(request.status);

    protected override Task<string> Fulfil(Transaction tran) => Deliver(tran, "bookings", "appointment_no");

    public async Task<BaseResponse> GetPatients(BaseRequest request) => BaseResponse.Success(await _db.Patients.Where(x => x.user_id == request.Auth.id).ToListAsync());

    /// <summary>
    /// Adding first makes the new patient tracked, so the copied request values are saved.
    /// </summary>
    public Task<BaseResponse> SavePatient(EChannellingSavePatientRequest request) => Change(new Patient { user_id = request.Auth.id }, p => _db.Patients.Add(p).CurrentValues.SetValues(request));

    /// <summary>
    /// Another user's patient comes back null from Own, so the edit returns not found.
    /// </summary>
    public async Task<BaseResponse> EditPatient(EChannellingEditPatientRequest request) => await Change(await Own(request, request.id), p => _db.Entry(p).CurrentValues.SetValues(request));

    /// <summary>
    /// The deleted patient is still returned as the result.
    /// </summary>
    public async Task<BaseResponse> DeletePatient(EChannellingDeletePatientRequest request) => await Change(await Own(request, request.id), p => _db.Patients.Remove(p));

    private async Task<BaseResponse> Book(EChannellingBookingRequest request, bool threeDS)
    {
        var p = await Own(request, request.patient_id);
        // The patient is checked before any price lookup or charge.
        return p == null ? MakerChecker.NotFound<Patient>() : await Priced("session", request, fee => Pay(request, fee, new { request.session_id, p.name, p.phone, p.email, p.nic }, threeDS));
    }

    private Task<Patient> Own(BaseRequest request, long id) => _db.Patients.FirstOrDefaultAsync(x => x.id == id && x.user_id == request.Auth.id);

    /// <summary>
    /// One shared path for create, edit and delete: check for null, apply the change, save.
    /// </summary>
    private async Task<BaseResponse> Change(Patient p, Action<Patient> change)
    {
        if (p == null)
        {
            return MakerChecker.NotFound<Patient>();
        }
        change(p);
        await _db.SaveChangesAsync();
        return BaseResponse.Success(p);
    }
}
