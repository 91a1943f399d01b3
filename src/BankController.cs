/*
 * Handles authorized bank administration: list, fetch for edit, edit, create and approve. Edit,
 * create and approve wrap the service call in START and END log lines and log request data, while
 * list and get-for-edit call the service directly. Every action returns the service result as JSON
 * with the status code the service chose.
 */
using APay.Annotations;
using APay.Requests.Backend;
using APay.Services.Backend;
using APay.Services.Mobile;
using ApplicationCore.Common;
using Logger_.NET_;
using Microsoft.AspNetCore.Http;

using Microsoft.AspNetCore.Mvc;

namespace API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class BankController : ControllerBase
    {
        private IBankService _BankService;
        private Log _log;

        public BankController(IBankService bankService, Log log)
        {
            _BankService = bankService;
            _log = log;
        }

        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult>List(BaseRequest request)
        {
            var result = await _BankService.List(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("get-for-edit")]
        public async Task<IActionResult> GetForEdit(GetItemForEditRequest request)
        {
            var result = await _BankService.GetForEdit(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("edit")]
        public async Task<IActionResult>Edit(BankEditRequest request)
        {
            _log.Info(this.ToString(), "==== Edit Bank START ==== ");
            // Only name, code and disabled flag are logged for edits and creates, which keeps the
            // rest of the request out of the log.
            _log.Info("Request Data", new { request.bank_name, request.bank_code, request.disabled });

            var result = await _BankService.Edit(request);

            // The END line is written only when the service returns; an exception leaves a START
            // with no matching END.
            _log.Info(this.ToString(), "==== Edit Bank END ==== ");

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("create")]
        public async Task<IActionResult> Create(BankCreateRequest request)
        {
            _log.Info(this.ToString(), "==== Create Bank START ==== ");
            _log.Info("Request Data", new { request.bank_name, request.bank_code, request.disabled });

            var result = await _BankService.Create(request);

            _log.Info(this.ToString(), "==== Create Bank END ==== ");

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            _log.Info(this.ToString(), "==== Approve Bank START ==== ");
            // Unlike edit and create, approve hands the whole ApprovalRequest object to the
            // logger.
            _log.Info("Request Data", request);

            var result = await _BankService.Approval(request);

            _log.Info(this.ToString(), "==== Approve Bank END ==== ");

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
    }
}
