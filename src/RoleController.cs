/*
 * Provides role administration under api/Role by delegating each POST body to IRoleService and
 * returning its BaseResponse as JSON with the service's status code. The read endpoints call the
 * service directly. Create, edit and approve wrap the call in START and END log entries and record
 * the full request object between them, leaving a log trail of each role change. Nothing is
 * validated or altered here beyond ASP.NET Core's own model binding.
 */
using APay.Requests.Backend;
using APay.Services.Backend;
using ApplicationCore.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using APay.Annotations;
using Logger_.NET_;

namespace API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class RoleController : ControllerBase
    {
        private readonly IRoleService _RoleService;
        private Log _log;

        public RoleController(IRoleService roleService, Log log)
        {
            _RoleService = roleService;
            _log = log;
        }

        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult> List(BaseRequest request)
        {
            BaseResponse response = await _RoleService.List(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("get-for-edit")]
        public async Task<IActionResult> GetRoleForEdit(GetItemForEditRequest request)
        {
            BaseResponse response = await _RoleService.GetRoleForEdit(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("edit")]
        public async Task<IActionResult> Edit(RoleEditRequest request)
        {
            // Logs START, then the whole request; if Edit throws, END is never written and the
            // exception propagates, so a START without an END in the logs marks a failed call.
            _log.Info(this.ToString(), "==== Edit Role START ==== ");
            _log.Info("Request Data", request);
            BaseResponse response = await _RoleService.Edit(request);
            _log.Info(this.ToString(), "==== Edit Role END ==== ");

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Takes only a BaseRequest; the data returned comes wholly from GetRoleCreateInitialData.
        /// </summary>
        [Authorize]
        [HttpPost("initial-create-data")]
        public async Task<IActionResult> GetCreateInitialData(BaseRequest request)
        {
            BaseResponse response = await _RoleService.GetRoleCreateInitialData(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("create")]
        public async Task<IActionResult> Create(RoleCreateRequest request)
        {
            _log.Info(this.ToString(), "==== Create Role START ==== ");
            _log.Info("Request Data", request);
            BaseResponse response = await _RoleService.Create(request);
            _log.Info(this.ToString(), "==== Create Role END ==== ");

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [Authorize]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            // Approval is logged the same way as create and edit; only the request is logged, not
            // the response.
            _log.Info(this.ToString(), "==== Approve Role START ==== ");
            _log.Info("Request Data", request);
            BaseResponse response = await _RoleService.Approval(request);
            _log.Info(this.ToString(), "==== Approve Role END ==== ");

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }
    }
}
