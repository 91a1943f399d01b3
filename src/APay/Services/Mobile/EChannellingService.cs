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

    public Task<BaseResponse> GetInitialData(BaseRequest r) => Relay("initial", r);

    public Task<BaseResponse> GetDoctorList(EChannellingDoctorListRequest r) => Relay("doctors", r);

    public Task<BaseResponse> GetSessionList(EChannellingSessionsRequest r) => Relay("sessions", r);

    public Task<BaseResponse> GetAppointmentData(EChannellingGetAppointmentDataRequest r) => Relay("session", r);

    public Task<BaseResponse> GetApproxymate(EChannellingGetApproxymateRequest r) => Priced("session", r, fee => Approximate(r.provider_id, r.currency, fee));

    public Task<BaseResponse> BookAppointment(EChannellingBookingRequest r) => Book(r, false);

    public Task<BaseResponse> BookAppointment3DS(EChannellingBookingRequest r) => Book(r, true);

    public Task<BaseResponse> GetEchannellingTransactions(EchannellingTransactionsRequest r) => List(r.status);

    protected override Task<string> Fulfil(Transaction tran) => Deliver(tran, "bookings", "appointment_no");

    public async Task<BaseResponse> GetPatients(BaseRequest r) => BaseResponse.Success(await _db.Patients.Where(x => x.user_id == r.Auth.id).ToListAsync());

    public Task<BaseResponse> SavePatient(EChannellingSavePatientRequest r) => Change(new Patient { user_id = r.Auth.id }, p => _db.Patients.Add(p).CurrentValues.SetValues(r));

    public async Task<BaseResponse> EditPatient(EChannellingEditPatientRequest r) => await Change(await Own(r, r.id), p => _db.Entry(p).CurrentValues.SetValues(r));

    public async Task<BaseResponse> DeletePatient(EChannellingDeletePatientRequest r) => await Change(await Own(r, r.id), p => _db.Patients.Remove(p));

    private async Task<BaseResponse> Book(EChannellingBookingRequest r, bool threeDS)
    {
        var p = await Own(r, r.patient_id);
        return p == null ? MakerChecker.NotFound<Patient>() : await Priced("session", r, fee => Pay(r, fee, new { r.session_id, p.name, p.phone, p.email, p.nic }, threeDS));
    }

    private Task<Patient> Own(BaseRequest r, long id) => _db.Patients.FirstOrDefaultAsync(x => x.id == id && x.user_id == r.Auth.id);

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
