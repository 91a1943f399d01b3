/*
 * Exposes one authorized endpoint that records a VIEW activity under the caller's username and
 * then returns the activity log list.
 */
using APay;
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
    public class ActivityLogController : ControllerBase
    {
        private IActivityLogService _ActivityLog;
        public ActivityLogController(IActivityLogService activityLog)
        {
            _ActivityLog = activityLog;
        }

        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult> List(ActivityLogListRequest request)
        {
            // The view is logged first, so it is recorded even if listing then fails; a null
            // request.Auth would throw here.
            await _ActivityLog.Info(ActivityTypes.VIEW, "view activity logs",request.Auth.Username);
            var result = await _ActivityLog.List(request);
            return new JsonResult(result) { StatusCode = 200 };
        }
    }
}
