/*
 * Routes authorized advertisement requests to the advertisement service: list, initial data for
 * the create form, create, fetch for edit, edit, approval and lookup by country. Each action
 * passes its request straight through and copies the result's StatusCode onto the JSON response,
 * so the service alone decides the HTTP status.
 */
using APay.Annotations;
using APay.Common;
using APay.DTOs;
using APay;
using APay.Requests.Backend;
using APay.Requests.Mobile;
using APay.Services.Backend;
using APay.Services.Mobile;
using ApplicationCore.Common;
using Logger_.NET_;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers

{
    [ApiController]
    [Route("api/[controller]")]
    public class AdvertisementController : ControllerBase
    {
        private IAdvertisementService _AdvertisementService;
        private Log _log;

        public AdvertisementController(IAdvertisementService advertisementService, Log log)
        {
            _AdvertisementService = advertisementService;
            _log = log;
        }

        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult> List(BaseRequest request)
        {
            var result = await _AdvertisementService.List(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("create")]
        [RequestSizeLimit(100000000)]
        public async Task<IActionResult> SaveAdvertisement([FromForm]AdvertisementSaveRequest request)
        {
            var result = await _AdvertisementService.Save(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("initial-create-data")]
        public async Task<IActionResult> InitialCreateData(BaseRequest request)
        {
            var result = await _AdvertisementService.GetInitialCreateData(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        /// <summary>
        /// GetItemForEditRequest picks the one record whose data the client edits before posting to
        /// the edit route.
        /// </summary>
        [Authorize]
        [HttpPost("get-for-edit")]
        public async Task<IActionResult> GetForEdit(GetItemForEditRequest request)
        {
            var result = await _AdvertisementService.GetForEdit(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("edit")]
        [RequestSizeLimit(100000000)]
        public async Task<IActionResult> Edit([FromForm]AdvertisementEditRequest request)
        {
            var result = await _AdvertisementService.Edit(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("approve")]
        public async Task<IActionResult> Approve(ApprovalRequest request)
        {
            var result = await _AdvertisementService.Approval(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        /// <summary>
        /// Country lookup also sits behind [Authorize], so it needs the same authorization as the
        /// back-office actions.
        /// </summary>
        [Authorize]
        [HttpPost("get-by-country")]
        public async Task<IActionResult> GetAdvertisementByCountry(AdvertisementGetByCountryRequest request)
        {
            var result = await _AdvertisementService.GetAdvertisementByCountry(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
    }
}
