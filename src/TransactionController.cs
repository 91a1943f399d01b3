/*
 * Exposes transaction queries and operations for the biller, CEFT, Thyaga and eChannelling
 * services under api/Transaction. The list endpoints and CEFT operations bind a request model from
 * the body, call one service method and return its BaseResponse as JSON with its status code. The
 * CEFT void, refund, manual transfer and hold actions also log the request and the response
 * between START and END markers. The 3DS payment callback reads a Base64 body itself, picks the
 * service from a type query value, then sends a card payment notification before returning its
 * response as a plain object.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Hosting;
using Microsoft.Net.Http.Headers;
using APay.Requests.Mobile;
using Logger_.NET_;
using System.Threading.Tasks;
using APay.Annotations;
using APay.Services.Mobile;
using System;
using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Services;
using ApplicationCore.Common.Utils;
using System.Net;
using ApplicationCore.Common.Data;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class TransactionController : ControllerBase
    {
        /// <summary>
        /// One service per payment product; the 3DS callback chooses among the four by its type
        /// value, and only that callback uses the notification service.
        /// </summary>
        private readonly IBillerService _billerService;
        private readonly ICeftService _ceftservice;
        private readonly IThyagaService _thyagaService;
        private readonly IEChannellingService _eChannellingService;
        private readonly INotificationService _notificationService;

        private Log _log;

        public TransactionController(
            IBillerService billerService,
            ICeftService ceftService,
            IThyagaService thyagaService,
            IEChannellingService eChannellingService,
            INotificationService notificationService,
            Log log)
        {
            _billerService = billerService;
            _ceftservice = ceftService;
            _thyagaService = thyagaService;
            _notificationService = notificationService;
            _eChannellingService = eChannellingService;
            _log = log;
        }

        [AuthorizeAttribute]
        [HttpPost("billTransactions")]
        public async Task<IActionResult> GetBillTransactions(BillerGetTransactionsRequest request)
        {
            BaseResponse response = await _billerService.GetBillerTransactions(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("ceftTransactions")]
        public async Task<IActionResult> GetCeftTransactions(GetCeftTransactionsRequest request)
        {
            BaseResponse response = await _ceftservice.GetCEFTTransactions(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("thyagaTransactions")]
        public async Task<IActionResult> GetThyagaTransactions(ThyagaGetTransactionsRequest request)
        {
            BaseResponse response = await _thyagaService.GetThyagaTransactions(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("echannellingTransactions")]
        public async Task<IActionResult> GetECTransactions(EchannellingTransactionsRequest request)
        {
            BaseResponse response = await _eChannellingService.GetEchannellingTransactions(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Void and refund share CeftTransactionRefundRequest; the route alone decides whether
        /// VoidTransaction or RefundTransaction runs.
        /// </summary>
        [Authorize]
        [HttpPost("ceft/void")]
        public async Task<IActionResult> VoidCeftTransactions(CeftTransactionRefundRequest request)
        {
            _log.Info(this.ToString(), "==== Void CEFT Transactions START ==== ");
            _log.Info("Request Data", request);
            BaseResponse response = await _ceftservice.VoidTransaction(request);
            // Logging the response as well as the request records the outcome of each CEFT
            // operation; an exception from the service skips both this line and the END line.
            _log.Info(this.ToString(), response);
            _log.Info(this.ToString(), "==== Void CEFT Transactions END ==== ");

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("ceft/refund")]
        public async Task<IActionResult> RefundCeftTransactions(CeftTransactionRefundRequest request)
        {
            _log.Info(this.ToString(), "==== Refund CEFT Transactions START ==== ");
            _log.Info("Request Data", request);
            BaseResponse response = await _ceftservice.RefundTransaction(request);
            _log.Info(this.ToString(), response);
            _log.Info(this.ToString(), "==== Refund CEFT Transactions END ==== ");

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("ceft/manualFundTransfer")]
        public async Task<IActionResult> ManualFundtransfer(CEFTManualFundTransferRequest request)
        {
            _log.Info(this.ToString(), "==== CEFT Manual Fund Transfer START ==== ");
            _log.Info("Request Data", request);
            BaseResponse response = await _ceftservice.MakeFundTransfer(request);
            _log.Info(this.ToString(), response);
            _log.Info(this.ToString(), "==== CEFT Manual Fund Transfer END ==== ");

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("ceft/hold")]
        public async Task<IActionResult> HoldTransaction(CeftHoldTransactionRequest request)
        {
            _log.Info(this.ToString(), "==== CEFT Hold Fund Transfer START ==== ");
            _log.Info("Request Data", request);
            BaseResponse response = await _ceftservice.HoldTransaction(request);
            _log.Info(this.ToString(), response);
            _log.Info(this.ToString(), "==== CEFT Hold Fund Transfer END ==== ");

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Type and id come from the query string and the payload from the raw body; id is a long,
        /// so a non-numeric value fails binding. uid is passed on only to the notification.
        /// </summary>
        [HttpPost("paymentCallback3DS")]
        public async Task<BaseResponse> PaymentCallback3DS([FromQuery(Name = "type")] string type, [FromQuery(Name = "id")] long id, [FromQuery(Name = "uid")] string uid)
        {
            string start = "==== 3DS PaymentCallback START ==== ";
            string end = "==== 3DS PaymentCallback END ==== ";
            _log.Info(this.ToString(), start);
            // uid is left out of this log line; it appears only in the notification request built
            // below.
            _log.Info(this.ToString(), $"type = {type}, id = {id}");
            BaseResponse response;
            // The body is read directly because no parameter binds from it; the StreamReader reads
            // it as UTF-8 text before Base64 decoding.
            using (StreamReader reader = new(Request.Body, Encoding.UTF8))
            {
                string base64 = await reader.ReadToEndAsync();
                // The decoded text, not the raw Base64, is what each service's PaymentCallback3DS
                // receives and what gets logged.
                string input = SupportUtils.Base64Decode(base64);
                _log.Info("PaymentCallback3DS", input, isHeading: true);

                // Matching is exact and case-sensitive, so "CEFT" or a missing type falls to
                // default, which builds an E_2001 response with status 422 instead of calling a
                // service.
                switch (type)
                {
                    case "ceft":
                        response = await _ceftservice.PaymentCallback3DS(id, input);
                        break;
                    case "bill":
                        response = await _billerService.PaymentCallback3DS(id, input);
                        break;
                    case "thyaga":
                        response = await _thyagaService.PaymentCallback3DS(id, input);
                        break;
                    case "echannelling":
                        response = await _eChannellingService.PaymentCallback3DS(id, input);
                        break;
                    default:
                        response = BaseResponse.GenerateResponse(new { Message = "Unknown response" }, ResponseCode.E_2001, HttpStatusCode.UnprocessableEntity);
                        break;
                }
            }

            // The notification runs after the switch whatever its outcome, including an unknown
            // type; a failure is logged and swallowed so the callback still returns the service
            // response.
            try
            {
                // uid becomes the channel and the query id the transaction; for example,
                // type=ceft&id=42&uid=abc gives ChannelID abc and TranID 42.
                CardPaymentNotificationRequest notificationRequest = new()
                {
                    ChannelID = uid,
                    TranID = id,
                };
                await _notificationService.CardPaymentNotification(notificationRequest);
            }
            catch (Exception ex)
            {
                _log.Error("3ds notification exception", ex);
            }

            _log.Info("Response", response);
            _log.Info(this.ToString(), end);

            // Returned as a plain object, so ASP.NET Core sends it with status 200 whatever
            // response.StatusCode holds, unlike the JsonResult actions.
            return response;
        }

        /// <summary>
        /// The route get-ceftTransaction calls CEFTTransactions with a CEFTTransactionRequest,
        /// separate from the ceftTransactions list endpoint above.
        /// </summary>
        [Authorize]
        [HttpPost("get-ceftTransaction")]
        public async Task<IActionResult> CeftTransactions(CEFTTransactionRequest request)
        {
            BaseResponse response = await _ceftservice.CEFTTransactions(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }
    }
}
