/*
 * Exposes news feed management as POST endpoints under api/NewsFeed. Each endpoint binds a request
 * model from the JSON body and passes it unchanged to INewsFeedService. The service's BaseResponse
 * becomes the JSON body, and its StatusCode becomes the HTTP status, so the service alone decides
 * success and failure codes. The create and edit endpoints raise the body size limit, while list,
 * get-for-edit and approve keep the server default.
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

namespace API.Controllers
{
    /// <summary>
    /// ApiController makes complex parameters bind from the body and answers invalid models with a
    /// 400 before any action runs.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class NewsFeedController : ControllerBase
    {
        private readonly INewsFeedService _NewsFeedService;
        private Log _log;

        public NewsFeedController(INewsFeedService newsfeedService, Log log)
        {
            _NewsFeedService = newsfeedService;
            _log = log;
        }

        [AuthorizeAttribute]
        [HttpPost("list")]
        public async Task<IActionResult> List(BaseRequest request)
        {
            BaseResponse response = await _NewsFeedService.List(request);

            // Copying the status keeps the HTTP code in step with the body; for example, a service
            // response carrying 422 is sent as 422 rather than 200.
            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Raises the body limit to 100,000,000 bytes for this action only; edit carries the same
        /// limit.
        /// </summary>
        [RequestSizeLimit(100_000_000)]
        [AuthorizeAttribute]
        [HttpPost("create")]
        public async Task<IActionResult> SaveNews(NewsSaveRequest request)
        {
            BaseResponse response = await _NewsFeedService.Save(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [AuthorizeAttribute]
        [HttpPost("get-for-edit")]
        public async Task<IActionResult> GetForEdit(GetItemForEditRequest request)
        {
            BaseResponse response = await _NewsFeedService.GetForEdit(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [RequestSizeLimit(100_000_000)]
        [AuthorizeAttribute]
        [HttpPost("edit")]
        public async Task<IActionResult> Edit(NewsEditRequest request)
        {
            BaseResponse response = await _NewsFeedService.Edit(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        [AuthorizeAttribute]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            BaseResponse response = await _NewsFeedService.Approval(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

    }
}
