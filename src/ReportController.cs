/*
 * Serves settlement and activity reports under api/Report through IReportService. Two endpoints
 * read settlement reports, standard and instant, from the same GetSettlementReportRequest model.
 * Two generate endpoints take only a BaseRequest and ask the service to produce the CEFT and
 * instant CEFT settlement reports. Every action returns the service's BaseResponse as JSON with
 * its status code.
 */
using System;
using System.Threading.Tasks;
using APay.Annotations;
using APay.Requests.Backend;
using APay.Services.Backend;
using ApplicationCore.Common;
using Logger_.NET_;
using Microsoft.AspNetCore.Mvc;

namespace API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ReportController : ControllerBase
    {
        private readonly IReportService _reportService;
        private Log _log;
        public ReportController(
            IReportService reportService,
            Log log
            )
        {
            _reportService = reportService;
            _log = log;
        }

        /// <summary>
        /// Returns whatever GetSettlementReport yields for the request's criteria; InstantList
        /// below binds the same model but calls the instant CEFT variant.
        /// </summary>
        [Authorize]
        [HttpPost("get-settlement-report")]
        public async Task<IActionResult> List(GetSettlementReportRequest request)
        {
            BaseResponse response = await _reportService.GetSettlementReport(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }
        
        [Authorize]
        [HttpPost("get-instant-settlement-report")]
        public async Task<IActionResult> InstantList(GetSettlementReportRequest request)
        {
            BaseResponse response = await _reportService.GetInstantCeftSettlementReport(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Generation carries nothing beyond BaseRequest, so which period or data it covers is
        /// decided inside the service.
        /// </summary>
        [Authorize]
        [HttpPost("generate-settlement-report")]
        public async Task<IActionResult> GenerateSettlementReport(BaseRequest request)
        {
            BaseResponse response = await _reportService.GenerateCEFTSettlementReport(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }
        [Authorize]
        [HttpPost("generate-instant-settlement-report")]
        public async Task<IActionResult> GenerateInstantSettlementReport(BaseRequest request)
        {
            BaseResponse response = await _reportService.GenerateInstantCEFTSettlementReport(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

        /// <summary>
        /// Activity logs use their own ActivityReportRequest model, unlike the settlement
        /// endpoints.
        /// </summary>
        [Authorize]
        [HttpPost("get-activity-report")]
        public async Task<IActionResult> GetActivityLogs(ActivityReportRequest request)
        {
            BaseResponse response = await _reportService.GetActivityLogReport(request);

            return new JsonResult(response) { StatusCode = response.StatusCode };
        }

    }
}
