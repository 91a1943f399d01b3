/*
 * Serves authorized endpoints that manage mobile app users: list, enable or disable, approve,
 * place a hold and list held users. Each action hands its request to the app user service and
 * returns the result as JSON with the result's own StatusCode.
 */
using APay.Annotations;
using APay.Requests.Backend;
using APay.Services.Backend;
using APay.Services.Mobile;
using Microsoft.AspNetCore.Http;

using Microsoft.AspNetCore.Mvc;

namespace API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AppUserController : ControllerBase
    {
        private IAppUserService _appUserService;

        public AppUserController(IAppUserService appUserService)
        {
            _appUserService = appUserService;
        }

        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult> List(AppUserListRequest request)
        {
            var result = await _appUserService.List(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        /// <summary>
        /// The route is named disable but calls EnableDisable with an AppUserEnableDisableRequest,
        /// so which state is set comes from the request and the service.
        /// </summary>
        [Authorize]
        [HttpPost("disable")]
        public async Task<IActionResult> DisableUser(AppUserEnableDisableRequest request)
        {
            var result = await _appUserService.EnableDisable(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            var result = await _appUserService.Approval(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("hold")]
        public async Task<IActionResult> HoldUser(AppUserHoldRequest request)
        {
            var result = await _appUserService.holdAppUser(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        /// <summary>
        /// Held users have their own list route taking a GetHoldUserRequest, separate from the
        /// general list that takes an AppUserListRequest.
        /// </summary>
        [Authorize]
        [HttpPost("list-hold-users")]
        public async Task<IActionResult> GETHoldUserList(GetHoldUserRequest request)
        {
            var result = await _appUserService.GETHoldUserList(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

    }
}
