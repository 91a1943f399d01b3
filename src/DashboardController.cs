/*
 * Serves authorized dashboard statistics: overall counts and values, totals by month, app users by
 * country, currency-wise values and overall transaction counts. It also answers count and value
 * queries filtered by a DashboardGetTransactionRequest. Every endpoint is POST even when it reads
 * no body, and each returns the service result as JSON with the result's StatusCode.
 */
using APay.Services.Backend;
using APay.Annotations;
using Logger_.NET_;
using Microsoft.AspNetCore.Mvc;
using APay.Requests.Backend;

namespace API.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class DashboardController : ControllerBase
    {
        private IDashBoardService _dashBoardService;
        private Log _log;

        public DashboardController(IDashBoardService dashBoardService, Log log)
        {
            _dashBoardService = dashBoardService;
            _log = log;
        }

        [Authorize]
        [HttpPost("totalCountsAndValues")]
        public async Task<IActionResult> TotalCountsAndValues()
        {
            var result = await _dashBoardService.TotalCountsAndValues();
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("totalTransactionValues")]
        public async Task<IActionResult> TotalTransactionValues(DashboardGetTransactionRequest request)
        {
            var result = await _dashBoardService.TotalTransactionValues(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("getTotalTransactionsByMonth")]
        public async Task<IActionResult> GetTotalTransactionsByMonth()
        {
            var result = await _dashBoardService.GetTotalTransactionsByMonth();
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("getAppUsersByCountry")]
        public async Task<IActionResult> GetAppUsersByCountry()
        {
            var result = await _dashBoardService.GetAppUsersByCountry();
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
        
        [Authorize]
        [HttpPost("currencyWiseTransactionValues")]
        public async Task<IActionResult> CurrencyWiseTransactionValues()
        {
            var result = await _dashBoardService.CurrencyWiseTransactionValues();
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("overallTransactionCounts")]
        public async Task<IActionResult> OverallTransactionCounts()
        {
            var result = await _dashBoardService.OverallTransactionCounts();
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
        
               
        /// <summary>
        /// tranCount and tranValue take the same request type; one calls GetTransactionCount and
        /// the other GetTransactionValue, so a client sends the same filter to both to get matching
        /// figures.
        /// </summary>
        [Authorize]
        [HttpPost("tranCount")]
        public async Task<IActionResult>TranCount(DashboardGetTransactionRequest request)
        {
            var result = await _dashBoardService.GetTransactionCount(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("tranValue")]
        public async Task<IActionResult> TranValue(DashboardGetTransactionRequest request)
        {
            var result = await _dashBoardService.GetTransactionValue(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
    }
}
