/*
 * Exposes KYC administration as POST endpoints under api/Kyc for listing records, changing a
 * record's status and creating a new request, each handled by a single call to the injected KYC
 * service. Every action returns the service's response as JSON, with the HTTP status taken from
 * that response's StatusCode.
 */
using APay.Annotations;
using APay.Requests;
using APay.Requests.Backend;
using APay.Requests.Mobile;
using APay.Services.Mobile;
using Logger_.NET_;
using Microsoft.AspNetCore.Mvc;
using System.Security.Principal;

namespace API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class KycController : ControllerBase
    {

        private readonly IKycService _KycService;

        private readonly Log _log;

        public KycController(IKycService kycService, Log log)
        {
            _KycService = kycService;
            _log = log;
        }

        /// <summary>
        /// Get All Kycs
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Authorize]
        [HttpPost("get-all")]
        public async Task<IActionResult> GetAllKycs(GetAllKycsRequest request)
		{
            // Which records come back is left entirely to the service and the request it receives;
            // this action adds no filtering of its own.
            var response = await _KycService.GetAllKycs(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// Update Kyc Status
        /// </summary>
        /// <returns></returns>
        [Authorize]
        [HttpPost("update-status")]
        public async Task<IActionResult> UpdateStatus(UpdateKycStatusRequest request)
        {
            // The action name UpdateStatus differs from the service method UpdateKycStatus, and
            // clients reach it through the update-status route.
            var response = await _KycService.UpdateKycStatus(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// Create a new kyc request
        /// </summary>
        /// <returns></returns>
        [Authorize]
        [HttpPost("create-request")]
        public async Task<IActionResult> CreateRequest(KycCreateRequest request)
        {
            var response = await _KycService.CreateKycRequest(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

    }
}
