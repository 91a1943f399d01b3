/*
 * Handles authorized branch administration: list, fetch for edit, edit, create and approve. Every
 * action except list writes START and END markers around its service call and passes the whole
 * request object to the logger, whereas BankController logs chosen fields. Each returns the
 * service result as JSON with the result's StatusCode.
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
    public class BranchController : ControllerBase
    {
        private IBranchService _BranchService;
        private Log _log;

        public BranchController(IBranchService branchService, Log log)
        {
            _BranchService = branchService;
            _log = log;
        }

        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult> List(BaseRequest request)
        {
            var result = await _BranchService.List(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("get-for-edit")]
        public async Task<IActionResult> GetBranchForEdit(GetItemForEditRequest request)
        {
            _log.Info(this.ToString(), "==== Get Branch for Edit START ==== ");
            _log.Info("Request Data", request);

            // The service method here is GetBranchForEdit, while the route stays get-for-edit as
            // in the other controllers.
            var result = await _BranchService.GetBranchForEdit(request);

            // END is logged only if the service returns; an exception skips it.
            _log.Info(this.ToString(), "==== Get Branch for Edit END ==== ");

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("edit")]
        public async Task<IActionResult> Edit(BranchEditRequest request)
        {
            _log.Info(this.ToString(), "==== Edit Branch START ==== ");
            // The full BranchEditRequest reaches the logger, so any field later added to it will
            // be logged too.
            _log.Info("Request Data", request);

            var result = await _BranchService.Edit(request);

            _log.Info(this.ToString(), "==== Edit Branch END ==== ");

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("create")]
        public async Task<IActionResult> Create(BranchCreateRequest request)
        {
            _log.Info(this.ToString(), "==== Create Branch START ==== ");
            _log.Info("Request Data", request);

            var result = await _BranchService.Create(request);

            _log.Info(this.ToString(), "==== Create Branch END ==== ");

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            _log.Info(this.ToString(), "==== Approve Branch START ==== ");
            // Approval requests are logged in full here, as in BankController.
            _log.Info("Request Data", request);

            var result = await _BranchService.Approval(request);

            _log.Info(this.ToString(), "==== Approve Branch END ==== ");

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
    }
}
