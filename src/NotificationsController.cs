/*
 * Serves notification management over POST endpoints under api/Notifications. Each endpoint passes
 * its bound body model straight to INotificationsService and returns the service's BaseResponse as
 * JSON with the service's own status code. Besides list, create, get-for-edit, edit and approve,
 * an initial-create-data endpoint returns whatever the service prepares for a new notification. No
 * endpoint transforms the request or the response itself.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Hosting;
using Microsoft.Net.Http.Headers;
using APay.Requests.Mobile;
using System.Collections.Generic;
using Logger_.NET_;
using System.Threading.Tasks;
using APay.Annotations;
using APay.Services.Mobile;
using System;
using ApplicationCore.Common;
using APay.Requests.Backend;
using APay.Services;

namespace API.Controllers
{
    /// <summary>
    /// The route resolves to api/Notifications from the class name, so renaming the class changes
    /// every URL below.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class NotificationsController : ControllerBase
    {
        private readonly INotificationsService _NotificationsService;
        private readonly INotificationService _NotificationService;
        private Log _log;

        public NotificationsController(INotificationsService notificationsService, INotificationService notificationService, Log log)
        {
            _NotificationsService = notificationsService;
            _NotificationService = notificationService;
            _log = log;
        }

        [AuthorizeAttribute]
        [HttpPost("list")]
        public async Task<IActionResult> List(BaseRequest request)
        {
            BaseResponse response = await _NotificationsService.List(request);

            // The HTTP status comes from the service, so a failed List reaches the client with the
            // service's error code rather than 200.
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Create and edit accept bodies up to 100,000,000 bytes; the other endpoints use the
        /// server's default limit.
        /// </summary>
        [RequestSizeLimit(100_000_000)]
        [AuthorizeAttribute]
        [HttpPost("create")]
        public async Task<IActionResult> SaveNotification(NotificationSaveRequest request)
        {
            BaseResponse response = await _NotificationsService.Save(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Takes only a BaseRequest, so it carries no item identifier; what comes back is decided
        /// entirely by GetInitialCreateData.
        /// </summary>
        [AuthorizeAttribute]
        [HttpPost("initial-create-data")]
        public async Task<IActionResult> InitialCreateData(BaseRequest request)
        {
            BaseResponse response = await _NotificationsService.GetInitialCreateData(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [AuthorizeAttribute]
        [HttpPost("get-for-edit")]
        public async Task<IActionResult> GetForEdit(GetItemForEditRequest request)
        {
            BaseResponse response = await _NotificationsService.GetForEdit(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [RequestSizeLimit(100_000_000)]
        [AuthorizeAttribute]
        [HttpPost("edit")]
        public async Task<IActionResult> Edit(NotificationEditRequest request)
        {
            BaseResponse response = await _NotificationsService.Edit(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }


        /// <summary>
        /// Uses the same ApprovalRequest model as the other controllers' approve endpoints but
        /// routes it to this service's Approval.
        /// </summary>
        [AuthorizeAttribute]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            BaseResponse response = await _NotificationsService.Approval(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }
    }
}
