/*
 * Exposes the mobile app's HTTP API as one ASP.NET Core controller in which each action forwards
 * its bound request to one injected service and returns that service's result as JSON. Each action
 * awaits exactly one service call. Every action except the card callback copies the result's
 * StatusCode onto the HTTP response, so the service decides the status and this layer adds none.
 * Many account, payment and saved-data actions write begin and end banners, the request data and
 * the response to the shared Log around that call. The only state is the services and logger
 * received at construction, which the actions read and never reassign.
 */
using APay.Annotations;
using APay.Requests.Mobile;
using APay.Responses.Mobile;
using APay.Services.Mobile;
using ApplicationCore.Common;
using Logger_.NET_;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers
{
    /// <summary>
    /// [ApiController] binds complex parameters from the JSON body and answers a request that fails
    /// model validation with 400 before the action body runs. The route template replaces
    /// [controller] with the controller name, so login, for example, is reached at POST
    /// api/Mobile/user/login.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class MobileController : ControllerBase
    {
        /// <summary>
        /// Services the actions forward to, roughly one per feature area. They are assigned only in
        /// the constructor and then only read. ASP.NET Core builds a controller instance per
        /// request by default, so these fields are never shared between requests through this
        /// class.
        /// </summary>
        private IMobileAuthService _mobileAuthService;
        private IMobileUserService _mobileUserService;
        private IKycService _kycService;
        private IIPGProviderService _IPGProviderService;
        private IMobileGeneralService _mobileGeneralService;
        private IAppVersionService _appVersionService;
        private IBankService _bankService;
        private IAdvertisementService _advertisementService;
        /// <summary>
        /// Declared with its namespace written out rather than through the using directives. It
        /// serves the card endpoints: the add-card payload, the card list, card deletion and the
        /// add-card callback.
        /// </summary>
        private APay.Requests.Mobile.IIPGService _ipgService;
        private ICeftService _ceftService;
        private IBeneficiaryService _beneficiaryService;
        private IBillerService _billerService;
        private IThyagaService _thyagaService;
        private IEChannellingService _eChannellingService;
        private ITranHistoryService _tranHistoryService;
        private INotificationsService _notificationsService;
        private INewsFeedService _newsFeedService;
        /// <summary>
        /// Logger shared by the logged actions. Every Info call passes a label, a value (a banner
        /// string, an anonymous projection, a request or a response) and false as the third
        /// argument.
        /// </summary>
        private Log _log;

        /// <summary>
        /// Dependency injection supplies each argument when the controller is built. The parameter
        /// order differs from the field order (the logger is tenth and the CEFT service eleventh),
        /// so each assignment below pairs a field with its argument by name, not by position; keep
        /// that in mind when adding a dependency.
        /// </summary>
        public MobileController(IMobileAuthService mobileAuthService, IMobileUserService userService, IKycService kycService, IIPGProviderService ipgProviderService, IMobileGeneralService mobileGeneralService,
            IAppVersionService appVersionService, IBankService bankService, IAdvertisementService advertisementService, APay.Requests.Mobile.IIPGService ipgService, Log log, ICeftService cftService,
            IBeneficiaryService beneficiaryService, IBillerService billerService, IThyagaService thyagaService, IEChannellingService eChannellingService, ITranHistoryService tranHistoryService,
            INotificationsService notificationsService, INewsFeedService newsFeedService)
        {
            _mobileAuthService = mobileAuthService;
            _mobileUserService = userService;
            _kycService = kycService;
            _IPGProviderService = ipgProviderService;
            _mobileGeneralService = mobileGeneralService;
            _appVersionService = appVersionService;
            _bankService = bankService;
            _advertisementService = advertisementService;
            _ipgService = ipgService;
            _log = log;
            _ceftService = cftService;
            _beneficiaryService = beneficiaryService;
            _billerService = billerService;
            _thyagaService = thyagaService;
            _eChannellingService = eChannellingService;
            _tranHistoryService = tranHistoryService;
            _notificationsService = notificationsService;
            _newsFeedService = newsFeedService;
        }

        /// <summary>
        /// Has no MobileAuthorizeAttribute. It logs only Username, DeviceUuid and IsBiometric by
        /// projecting them into an anonymous object, so no other field of MobileAuthRequest reaches
        /// the log. It then awaits Authenticate and returns the result with the result's own status
        /// code.
        /// </summary>
        [HttpPost("user/login")]
        public async Task<IActionResult> Authenticate(MobileAuthRequest request)
        {
            // The begin and end banners bracket one call's log lines. If the service throws, the
            // end banner and the response line are never written, and the exception leaves this
            // action unhandled here.
            string begin = "==== Mobile Login START ==== ";
            string end = "==== Mobile Login END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", new { request.Username, request.DeviceUuid, request.IsBiometric }, false);

            var response = await _mobileAuthService.Authenticate(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            // The HTTP status is taken from response.StatusCode, as in the other JsonResult
            // actions. For example, a result carrying StatusCode 401 reaches the client as HTTP
            // 401 with that same JSON body, not as 200 with an error inside.
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Carries MobileAuthorizeAttribute, unlike login. The log line dereferences request.Auth,
        /// so a request whose Auth is null throws there, before ValidatePIN is ever called.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("user/validatePin")]
        public async Task<IActionResult> ValidatePin(MobileValidatePinRequest request)
        {
            string begin = "==== Mobile Validate PIN START ==== ";
            string end = "==== Mobile Validate PIN END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", new { request.Auth.Username }, false);

            var response = await _mobileAuthService.ValidatePIN(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Takes a plain BaseRequest, writes no log lines and hands the request straight to
        /// RefreshJwtToken on the auth service.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("user/token")]
        public async Task<IActionResult> RefreshToken(BaseRequest request)
        {
            var response = await _mobileAuthService.RefreshJwtToken(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Like the other user/ paths without MobileAuthorizeAttribute, this action has no
        /// attribute check of its own. It forwards the request to CheckUniqueFields without
        /// logging.
        /// </summary>
        [HttpPost("user/checkUniqueFields")]
        public async Task<IActionResult> CheckUniqueFields(MobileCheckUniqueFieldsRequest request)
        {
            var response = await _mobileUserService.CheckUniqueFields(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Forwards to CheckUserStatus on the user service. It carries no attribute and writes no
        /// log lines.
        /// </summary>
        [HttpPost("user/checkStatus")]
        public async Task<IActionResult> CheckUserStatus(MobileCheckUserStatusRequest request)
        {
            var response = await _mobileUserService.CheckUserStatus(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// RequestSizeLimit raises the accepted body size for this action to 100,000,000 bytes
        /// (about 95 MiB), above Kestrel's default of 30,000,000. A larger body is refused by the
        /// server before model binding, so the action never sees it.
        /// </summary>
        [RequestSizeLimit(100_000_000)]
        [HttpPost("user/register")]
        public async Task<IActionResult> Register(MobileRegisterRequest request)
        {
            string begin = "==== Mobile User Register START ==== ";
            string end = "==== Mobile User Register END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            // Only the listed profile fields are logged. Anything else on MobileRegisterRequest is
            // left out of the log, because the anonymous object selects exactly these properties.
            this._log.Info($"Request Data", new { request.first_name, request.last_name, request.dial_code, request.phone_no, request.email, request.address_line1, request.address_line2, request.city, request.country, request.default_language }, false);

            var response = await _mobileUserService.Register(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Shares Register's 100,000,000-byte body limit and also carries MobileAuthorizeAttribute.
        /// It forwards to ReSubmitData without logging.
        /// </summary>
        [MobileAuthorizeAttribute]
        [RequestSizeLimit(100_000_000)]
        [HttpPost("kyc/re-submit")]
        public async Task<IActionResult> KycReSubmit(KycReSubmitRequest request)
        {
            var response = await _kycService.ReSubmitData(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Reads the caller's KYC status through GetUserKycStatus. It carries the attribute and
        /// writes no log lines.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("kyc/get-status")]
        public async Task<IActionResult> KycGetStatus(BaseRequest request)
        {
            var response = await _kycService.GetUserKycStatus(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Carries no attribute and writes no log lines. It passes MobileInitialPINChangeRequest to
        /// InitialPINChangeData on the user service, which is separate from the three numbered
        /// pin-change actions below.
        /// </summary>
        [HttpPost("user/initial-pin-change-data")]
        public async Task<IActionResult> InitialPINChangeData(MobileInitialPINChangeRequest request)
        {
            var response = await _mobileUserService.InitialPINChangeData(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The three numbered pin-change actions map one-to-one onto PINChange1, PINChange2 and
        /// PINChange3 on the user service, each with its own request type. Steps 1 and 3 have no
        /// attribute and log the email field. Step 2 carries MobileAuthorizeAttribute and logs
        /// Auth.Username.
        /// </summary>
        [HttpPost("user/pin-change-1")]
        public async Task<IActionResult> PINChange1(MobilePINChangeRequest1 request)
        {
            string begin = "==== Mobile PIN Change 1 START ==== ";
            string end = "==== Mobile PIN Change 1 END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", new { request.email }, false);

            var response = await _mobileUserService.PINChange1(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// As in ValidatePin, a request with a null Auth throws at the log line before PINChange2
        /// is reached.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("user/pin-change-2")]
        public async Task<IActionResult> PINChange2(MobilePINChangeRequest2 request)
        {
            string begin = "==== Mobile PIN Change 2 START ==== ";
            string end = "==== Mobile PIN Change 2 END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", new { request.Auth.Username }, false);

            var response = await _mobileUserService.PINChange2(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Mirrors step 1: it has no attribute, logs only the email field and forwards to
        /// PINChange3.
        /// </summary>
        [HttpPost("user/pin-change-3")]
        public async Task<IActionResult> PINChange3(MobilePINChangeRequest3 request)
        {
            string begin = "==== Mobile PIN Change 3 START ==== ";
            string end = "==== Mobile PIN Change 3 END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", new { request.email }, false);

            var response = await _mobileUserService.PINChange3(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Declares no parameter, so no body is bound and any POST to this path is served. It reads
        /// the provider currencies from the IPG provider service, whereas currencies/all goes to
        /// the general service with a BaseRequest.
        /// </summary>
        [HttpPost("currencies")]
        public async Task<IActionResult> GetCurrencies()
        {
            var response = await _IPGProviderService.GetProviderCurrencies();
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The full currency list comes from the general service rather than the provider service
        /// used by the plain currencies path.
        /// </summary>
        [HttpPost("currencies/all")]
        public async Task<IActionResult> GetAllCurrencies(BaseRequest request)
        {
            var response = await _mobileGeneralService.GetAllCurrencies(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Country lookup from the general service. It has no attribute and writes no log lines.
        /// </summary>
        [HttpPost("countries")]
        public async Task<IActionResult> GetCountries(BaseRequest request)
        {
            var response = await _mobileGeneralService.GetCountries(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Version check against the app version service. It has no attribute and writes no log
        /// lines.
        /// </summary>
        [HttpPost("version")]
        public async Task<IActionResult> CheckVersion(MobileVersionCheckRequest request)
        {
            var response = await _appVersionService.CheckVersion(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The route segment soccery maps to GetOTPToken on the general service. The path and the
        /// method name differ, so search for both when tracing this endpoint.
        /// </summary>
        [HttpPost("general/soccery")]
        public async Task<IActionResult> GetOTPToken(OTPTokenRequest request)
        {
            var response = await _mobileGeneralService.GetOTPToken(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The two send paths take different request types, MobileOtpRequest1 and
        /// MobileOtpRequest2, and reach SendOTP1 and SendOTP2. None of the OTP actions carries
        /// MobileAuthorizeAttribute or writes log lines.
        /// </summary>
        [HttpPost("otp/send1")]
        public async Task<IActionResult> SendOtp1(MobileOtpRequest1 request)
        {
            var response = await _mobileGeneralService.SendOTP1(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [HttpPost("otp/send2")]
        public async Task<IActionResult> SendOtp2(MobileOtpRequest2 request)
        {
            var response = await _mobileGeneralService.SendOTP2(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Verification goes to VerifyOTP on the same general service that sent the code.
        /// </summary>
        [HttpPost("otp/verify")]
        public async Task<IActionResult> VerifyOTP(MobileOtpVerificationRequest request)
        {
            var response = await _mobileGeneralService.VerifyOTP(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// device/save, device/check and device/keys all go to the general service without
        /// MobileAuthorizeAttribute or logging. Each has its own request type.
        /// </summary>
        [HttpPost("device/save")]
        public async Task<IActionResult> SaveDevice(MobileSaveDeviceRequest request)
        {
            var response = await _mobileGeneralService.SaveDevice(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [HttpPost("device/check")]
        public async Task<IActionResult> CheckDevice(MobileDeviceCheckRequest request)
        {
            var response = await _mobileGeneralService.CheckDevice(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [HttpPost("device/keys")]
        public async Task<IActionResult> SaveDeviceKeys(MobileSaveDeviceKeysRequest request)
        {
            var response = await _mobileGeneralService.SaveDeviceKeys(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Unlike the other lookup lists (currencies, countries, security questions), the bank list
        /// carries MobileAuthorizeAttribute.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bank/list")]
        public async Task<IActionResult> BankList(BaseRequest request)
        {
            var response = await _bankService.GetAllBanks(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Security questions come from the general service with no attribute.
        /// </summary>
        [HttpPost("securityQuestions")]
        public async Task<IActionResult> SecurityQuestions(BaseRequest request)
        {
            var response = await _mobileGeneralService.GetSecurityQuestions(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The advertisement, notification and news feeds all carry the attribute and pass their
        /// typed, country- or feed-specific request unchanged to their service.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("advertisements")]
        public async Task<IActionResult> Advertisements(AdvertisementGetByCountryRequest request)
        {
            var response = await _advertisementService.GetAdvertisementByCountry(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [MobileAuthorizeAttribute]
        [HttpPost("notifications")]
        public async Task<IActionResult> GetNotificationByCountry(NotificationGetByCountryRequest request)
        {
            var response = await _notificationsService.GetNotificationByCountry(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [MobileAuthorizeAttribute]
        [HttpPost("news")]
        public async Task<IActionResult> GetNews(NewsGetRequest request)
        {
            var response = await _newsFeedService.GetNews(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        // Card API section

        [MobileAuthorizeAttribute]
        [HttpPost("ipg/addCardPayload")]
        public async Task<IActionResult> GetAddCardPayload(BaseRequest request)
        {
            // Logs only Auth.Username from the request, so a null Auth throws before the card
            // service is called. It then asks GetAddCardPayload for the payload and logs the whole
            // response object.
            string begin = "==== Mobile Get Add Card Payload START ==== ";
            string end = "==== Mobile Get Add Card Payload END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", new { request.Auth.Username }, false);

            var response = await _ipgService.GetAddCardPayload(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Lists the caller's cards through the IPG service without logging.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ipg/cardList")]
        public async Task<IActionResult> CardList(BaseRequest request)
        {
            var response = await _ipgService.GetCardList(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Deletes a card through the IPG service. Unlike most deletions in this controller, it
        /// writes no log lines.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ipg/deleteCard")]
        public async Task<IActionResult> DeleteCard(DeleteCardRequest request)
        {
            var response = await _ipgService.DeleteCard(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Has no MobileAuthorizeAttribute and binds no model. It takes only id from the route,
        /// where a non-numeric value such as abc fails binding and gets [ApiController]'s automatic
        /// 400. It returns the BaseResponse object itself, which is serialised as the body; its
        /// StatusCode is not copied onto the HTTP response as in the other actions.
        /// </summary>
        [HttpPost("ipg/addCardCallback/{id}")]
        public async Task<BaseResponse> AddCardCallback(long id)
        {
            string begin = "==== Mobile Add Card Callback START ==== ";
            string end = "==== Mobile Add Callback END ==== ";
            this._log.Info(ToString(), $"{begin}", false);
            // Reads the raw body as UTF-8 text instead of binding a model, so the payload reaches
            // AddCardCallback as sent, whatever its shape. Disposing the reader at the end of the
            // using block also disposes Request.Body, which nothing reads afterwards.
            using (var reader = new StreamReader(Request.Body, System.Text.Encoding.UTF8))
            {
                var webhook = await reader.ReadToEndAsync();
                // The id and the whole body text go to the card service together. The body itself
                // is never logged; only the service's response is logged, between the banners.
                var response = await _ipgService.AddCardCallback(id, webhook);

                this._log.Info($"Response", response, false);
                this._log.Info(ToString(), $"{end}", false);
                return response;
            }
        }

        // Card API section end

        #region IP SECTION

        [MobileAuthorizeAttribute]
        [HttpPost("ipg/providers")]
        public async Task<IActionResult> IPProviders(IPGProviderGetAllRequest request)
        {
            // The result variable is named providers rather than response but is handled in the
            // same way: its StatusCode becomes the HTTP status.
            var providers = await _IPGProviderService.GetAllProviders(request);
            return new JsonResult(providers) { StatusCode = providers.StatusCode };
        }

        #endregion IP SECTION

        #region Beneficiery

        /// <summary>
        /// Logs the user name on its own line and then the whole request object. A null Auth throws
        /// at the first of these lines, before Create is called.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("beneficiery/save")]
        public async Task<IActionResult> CreateBeneficiery(BeneficiaryCreateRequest request)
        {
            string begin = "==== Mobile Beneficiary Save START ==== ";
            string end = "==== Mobile Beneficiary Save END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info("User", request.Auth.Username, false);
            this._log.Info($"Request Data", request, false);

            var response = await _beneficiaryService.Create(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the entire request rather than a projection, so every field of
        /// BeneficiaryEditRequest is written to the log.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("beneficiery/edit")]
        public async Task<IActionResult> EditBeneficiery(BeneficiaryEditRequest request)
        {
            string begin = "==== Mobile Beneficiary Edit START ==== ";
            string end = "==== Mobile Beneficiary Edit END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _beneficiaryService.Edit(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Lists beneficiaries without logging, in the same way as the other read calls in this
        /// controller.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("beneficiery/list")]
        public async Task<IActionResult> BeneficieryList(BaseRequest request)
        {
            var response = await _beneficiaryService.List(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the full delete request and the response around Delete on the beneficiary service.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("beneficiery/delete")]
        public async Task<IActionResult> BeneficieryDelete(BeneficiaryDeleteRequest request)
        {
            string begin = "==== Mobile Beneficiary Delete START ==== ";
            string end = "==== Mobile Beneficiary Delete END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _beneficiaryService.Delete(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        #endregion Beneficiery

        #region CeftServices

        /// <summary>
        /// Forwards to GetApproximates on the CEFT service without logging, as the read-style calls
        /// here generally do.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ceft/getApproximates")]
        public async Task<IActionResult> CeftGetApproxymate(CeftGetApproximatesRequest request)
        {
            var response = await _ceftService.GetApproximates(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the whole MobileCEFTPaymentRequest before CEFTFundTransfer and the response after
        /// it.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ceft/fundTransfer")]
        public async Task<IActionResult> CEFTFundTransfer(MobileCEFTPaymentRequest request)
        {
            string begin = "==== Mobile Fund Transfer START ==== ";
            string end = "==== Mobile Fund Transfer END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _ceftService.CEFTFundTransfer(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Takes the same MobileCEFTPaymentRequest as ceft/fundTransfer but calls
        /// CEFTFundTransfer3DS. Because the two paths share one request type, a field added for one
        /// is bound for the other too.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ceft/3dstransfer")]
        public async Task<IActionResult> Transaction3ds(MobileCEFTPaymentRequest request)
        {
            this._log.Info(ToString(), $"==== Mobile CEFT Transaction3ds START ==== ", false);
            this._log.Info($"Request Data", request, false);

            var response = await _ceftService.CEFTFundTransfer3DS(request);

            // Logs the response under the ToString() label instead of "Response". The
            // getFinalStatus actions for CEFT, bill, Thyaga and eChannelling do the same, so a log
            // search for the "Response" label misses these lines.
            this._log.Info(ToString(), response, false);
            this._log.Info(ToString(), $"==== Mobile CEFT Transaction3ds END ==== ", false);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// GetFinalTransactionStatusRequest is shared by the CEFT, bill, Thyaga and eChannelling
        /// getFinalStatus actions. Each one sends the same request shape to its own service's
        /// GetFinalTransactionStatus.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ceft/getFinalStatus")]
        public async Task<IActionResult> CeftGetFinalStatus(GetFinalTransactionStatusRequest request)
        {
            this._log.Info(ToString(), $"==== Mobile CEFT GetFinalStatus START ==== ", false);
            this._log.Info($"Request Data", request, false);

            var response = await _ceftService.GetFinalTransactionStatus(request);

            this._log.Info(ToString(), response, false);
            this._log.Info(ToString(), $"==== Mobile CEFT GetFinalStatus END ==== ", false);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the full refund request and the response around RequestRefund on the CEFT service.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ceft/requestRefund")]
        public async Task<IActionResult> CEFTRequestRefund(CeftRequestForRefundRequest request)
        {
            string begin = "==== Mobile Request Refund START ==== ";
            string end = "==== Mobile Request Refund END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _ceftService.RequestRefund(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the full request and the response around ChangeBeneficiary on the CEFT service,
        /// which is separate from the beneficiery/edit path.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("ceft/changeBeneficiary")]
        public async Task<IActionResult> CEFTChangeBeneficiary(CeftChangeBeneficiaryRequest request)
        {
            string begin = "==== Mobile Change Beneficiary START ==== ";
            string end = "==== Mobile Change Beneficiary END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _ceftService.ChangeBeneficiary(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        #endregion CeftServices

        #region BillSection

        /// <summary>
        /// Bill categories come from the biller service, and the call is not logged.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/categories")]
        public async Task<IActionResult> GetBillCategories(BaseRequest request)
        {
            var response = await _billerService.GetBillCategories(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Lists billers for the typed MobileGetBillersRequest without logging.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/billers")]
        public async Task<IActionResult> GetBillers(MobileGetBillersRequest request)
        {
            var response = await _billerService.GetBillers(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The wallet balance is served by the biller service under the bill/ path, not by a
        /// separate service.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/walletBalance")]
        public async Task<IActionResult> GetWalletBalance(BaseRequest request)
        {
            var response = await _billerService.GetWalletBalance(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Account validation against a biller goes to ValidateAccount without logging.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/validateAccount")]
        public async Task<IActionResult> ValidateAccount(MobileBillerAccountValidateRequest request)
        {
            var response = await _billerService.ValidateAccount(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The bill-side quote call is unlogged, like ceft/getApproximates and
        /// thyaga/getApproximates.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/getApproximates")]
        public async Task<IActionResult> GetApproxymate(BillerGetApproximatesRequest request)
        {
            var response = await _billerService.GetApproximates(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// bill/payment and bill/3ds-payment share MobileBillPaymentRequest and both log the full
        /// request and response. They differ only in calling BillPayment or BillPayment3DS.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/payment")]
        public async Task<IActionResult> BillPayment(MobileBillPaymentRequest request)
        {
            string begin = "==== Mobile Bill Payment START ==== ";
            string end = "==== Mobile Bill Payment END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _billerService.BillPayment(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Unlike the CEFT 3DS action, this one logs its response under the "Response" label.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/3ds-payment")]
        public async Task<IActionResult> BillPayment3DS(MobileBillPaymentRequest request)
        {
            string begin = "==== Mobile Bill Payment 3DS START ==== ";
            string end = "==== Mobile Bill Payment 3DS END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _billerService.BillPayment3DS(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Bill final status goes to the biller service. Like the other getFinalStatus actions, it
        /// labels the response line with ToString().
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/getFinalStatus")]
        public async Task<IActionResult> GetFinalStatus(GetFinalTransactionStatusRequest request)
        {
            this._log.Info(ToString(), $"==== Mobile Bill GetFinalStatus START ==== ", false);
            this._log.Info($"Request Data", request, false);

            var response = await _billerService.GetFinalTransactionStatus(request);

            this._log.Info(ToString(), response, false);
            this._log.Info(ToString(), $"==== Mobile Bill GetFinalStatus END ==== ", false);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Of the saved-biller actions, save, update and delete log the full request and response,
        /// while savedBillerList does not.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/saveBiller")]
        public async Task<IActionResult> SaveBiller(BillerSaveRequest request)
        {
            string begin = "==== Mobile Save Biller START ==== ";
            string end = "==== Mobile Save Biller END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _billerService.SaveBiller(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Lists the caller's saved billers without logging.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/savedBillerList")]
        public async Task<IActionResult> SavedBillerList(BaseRequest request)
        {
            var response = await _billerService.SavedBillerList(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Updates a saved biller through UpdateSavedBillers and logs the full request and
        /// response.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/updateSavedBiller")]
        public async Task<IActionResult> UpdateSavedBillers(BillerUpdateRequest request)
        {
            string begin = "==== Mobile Update Saved Biller START ==== ";
            string end = "==== Mobile Update Saved Biller END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _billerService.UpdateSavedBillers(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// The action is named DeleteBiller but is served at bill/deleteSavedBiller; the route
        /// attribute, not the method name, fixes the path.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("bill/deleteSavedBiller")]
        public async Task<IActionResult> DeleteBiller(BillerDeleteRequest request)
        {
            string begin = "==== Mobile Delete Saved Biller START ==== ";
            string end = "==== Mobile Delete Saved Biller END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _billerService.DeleteBiller(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        #endregion BillSection

        #region Thyaga

        /// <summary>
        /// Despite the generic action name, it serves only thyaga/getApproximates, because the
        /// route attribute sets the path. The call is not logged.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("thyaga/getApproximates")]
        public async Task<IActionResult> GetApproximates(ThyagaGetApproximatesRequest request)
        {
            var response = await _thyagaService.GetApproximates(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Product list from the Thyaga service. It is unlogged, as is the other read call in this
        /// section.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("thyaga/products")]
        public async Task<IActionResult> ThyagaProducts(BaseRequest request)
        {
            var response = await _thyagaService.GetProducts(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the full order request and the response around PlaceOrder.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("thyaga/order")]
        public async Task<IActionResult> ThyagaOrder(ThyagaPlaceOrderRequest request)
        {
            string begin = "==== Mobile Thyaga Place Order START ==== ";
            string end = "==== Mobile Thyaga Place Order END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _thyagaService.PlaceOrder(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Shares ThyagaPlaceOrderRequest with thyaga/order; only the service method differs,
        /// PlaceOrder3DS instead of PlaceOrder.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("thyaga/3ds-payment")]
        public async Task<IActionResult> ThyagaPayment3DS(ThyagaPlaceOrderRequest request)
        {
            string begin = "==== Mobile Thyaga Payment 3DS START ==== ";
            string end = "==== Mobile Thyaga Payment 3DS END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _thyagaService.PlaceOrder3DS(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Thyaga final status follows the same shape as the other getFinalStatus actions.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("thyaga/getFinalStatus")]
        public async Task<IActionResult> ThyagaGetFinalStatus(GetFinalTransactionStatusRequest request)
        {
            this._log.Info(ToString(), $"==== Mobile Thyaga GetFinalStatus START ==== ", false);
            this._log.Info($"Request Data", request, false);

            var response = await _thyagaService.GetFinalTransactionStatus(request);

            this._log.Info(ToString(), response, false);
            this._log.Info(ToString(), $"==== Mobile Thyaga GetFinalStatus END ==== ", false);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        #endregion Thyaga

        #region eChannelling

        /// <summary>
        /// The read-style eChannelling calls (initial data, doctors, sessions, appointment data,
        /// approximate) forward their typed request without logging.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/initialData")]
        public async Task<IActionResult> ECInitialData(BaseRequest request)
        {
            var response = await _eChannellingService.GetInitialData(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/doctorList")]
        public async Task<IActionResult> ECDocList(EChannellingDoctorListRequest request)
        {
            var response = await _eChannellingService.GetDoctorList(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/sessionList")]
        public async Task<IActionResult> ECSessionList(EChannellingSessionsRequest request)
        {
            var response = await _eChannellingService.GetSessionList(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/appointmentData")]
        public async Task<IActionResult> ECGetAppointmentData(EChannellingGetAppointmentDataRequest request)
        {
            var response = await _eChannellingService.GetAppointmentData(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/approximate")]
        public async Task<IActionResult> ECGetApproximate(EChannellingGetApproxymateRequest request)
        {
            var response = await _eChannellingService.GetApproxymate(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the full booking request and the response around BookAppointment.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/book")]
        public async Task<IActionResult> ECBookAppointment(EChannellingBookingRequest request)
        {
            string begin = "==== Mobile Echannelling Booking START ==== ";
            string end = "==== Mobile Echannelling Booking END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _eChannellingService.BookAppointment(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Shares EChannellingBookingRequest with echannelling/book and differs only in calling
        /// BookAppointment3DS.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/3ds-payment")]
        public async Task<IActionResult> ECBookAppointment3DS(EChannellingBookingRequest request)
        {
            string begin = "==== Mobile Echannelling 3DS Booking START ==== ";
            string end = "==== Mobile Echannelling 3DS Booking END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _eChannellingService.BookAppointment3DS(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// eChannelling final status follows the same shape as the other getFinalStatus actions.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/getFinalStatus")]
        public async Task<IActionResult> EcGetFinalStatus(GetFinalTransactionStatusRequest request)
        {
            this._log.Info(ToString(), $"==== Mobile Echannelling GetFinalStatus START ==== ", false);
            this._log.Info($"Request Data", request, false);

            var response = await _eChannellingService.GetFinalTransactionStatus(request);

            this._log.Info(ToString(), response, false);
            this._log.Info(ToString(), $"==== Mobile Echannelling GetFinalStatus END ==== ", false);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Patient save, edit and delete each log the full request and response. The patient list
        /// is not logged.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/patient/save")]
        public async Task<IActionResult> SavePatient(EChannellingSavePatientRequest request)
        {
            string begin = "==== Mobile Echannelling Save Patient START ==== ";
            string end = "==== Mobile Echannelling Save Patient END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _eChannellingService.SavePatient(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Lists the caller's saved patients through GetPatients without logging.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/patient/list")]
        public async Task<IActionResult> PatientList(BaseRequest request)
        {
            var response = await _eChannellingService.GetPatients(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the full edit request and the response around EditPatient.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/patient/edit")]
        public async Task<IActionResult> EditPatient(EChannellingEditPatientRequest request)
        {
            string begin = "==== Mobile Echannelling Edit Patient START ==== ";
            string end = "==== Mobile Echannelling Edit Patient END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _eChannellingService.EditPatient(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Logs the full delete request and the response around DeletePatient.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("echannelling/patient/delete")]
        public async Task<IActionResult> DeletePatient(EChannellingDeletePatientRequest request)
        {
            string begin = "==== Mobile Echannelling Delete Patient START ==== ";
            string end = "==== Mobile Echannelling Delete Patient END ==== ";

            this._log.Info(ToString(), $"{begin}", false);
            this._log.Info($"Request Data", request, false);

            var response = await _eChannellingService.DeletePatient(request);

            this._log.Info($"Response", response, false);
            this._log.Info(ToString(), $"{end}", false);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        #endregion eChannelling

        #region TranHistory

        /// <summary>
        /// Both history endpoints take MobileGetTranHistoryRequest. history/ceft calls CEFTHistory
        /// and history/other calls OtherHistory on the same service.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("history/ceft")]
        public async Task<IActionResult> CeftTranHistory(MobileGetTranHistoryRequest request)
        {
            var response = await _tranHistoryService.CEFTHistory(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [MobileAuthorizeAttribute]
        [HttpPost("history/other")]
        public async Task<IActionResult> OtherTranHistory(MobileGetTranHistoryRequest request)
        {
            var response = await _tranHistoryService.OtherHistory(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        #endregion TranHistory

        /// <summary>
        /// Configurations come from the general service and, unlike the general-service lookups
        /// above, need MobileAuthorizeAttribute.
        /// </summary>
        [MobileAuthorizeAttribute]
        [HttpPost("configurations")]
        public async Task<IActionResult> Configurations(BaseRequest request)
        {
            var response = await _mobileGeneralService.GetConfigurations(request);
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }
    }
}
