/*
 * Exposes authorized endpoints to list app versions, create one and approve pending version
 * changes. Each forwards to the app version service and returns its result as JSON with the
 * result's StatusCode.
 */
using APay.Annotations;
using APay.Common;
using APay.DTOs;
using APay.Requests.Backend;
using APay.Requests.Mobile;
using APay.Services.Backend;
using APay.Services.Mobile;
using ApplicationCore.Common;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class AppVersionController : ControllerBase
    {
        private IAppVersionService _AppVersionService;

        public AppVersionController(IAppVersionService appVersionService, Logger_.NET_.Log log)
        {
            _AppVersionService = appVersionService;
        }

        /// <summary>
        /// List takes a plain BaseRequest, so the service chooses any filtering or ordering.
        /// </summary>
        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult> List (BaseRequest request)
        {
            var result = await _AppVersionService.List(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        /// <summary>
        /// Create binds a JSON body, unlike the advertisement create, which takes form data, so no
        /// file travels with a version.
        /// </summary>
        [Authorize]
        [HttpPost("create")]
        public async Task<IActionResult> Create(AppVersionCreateRequest request)
        {
            var result = await _AppVersionService.Create(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            var result = await _AppVersionService.Approval(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
    }
}
