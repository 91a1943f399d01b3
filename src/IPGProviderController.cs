/*
 * Exposes IPG provider and provider-currency administration as POST endpoints under
 * api/IPGProvider. Each action passes its request straight to one of two injected services and
 * returns that service's response object as JSON. Provider list, enable/disable and approval go to
 * the provider service, while currency list, save and approve go to the currency service. The HTTP
 * status of every reply is copied from the StatusCode the service sets, so success or failure is
 * decided in the services rather than here.
 */
using APay.Annotations;
using APay.Requests;
using APay.Requests.Backend;
using APay.Services.Mobile;
using ApplicationCore.Common;
using Logger_.NET_;
using Microsoft.AspNetCore.Mvc;
using System.Security.Principal;

namespace API.Controllers
{
    /// <summary>
    /// ApiController makes the complex action parameters bind from the request body, and it returns
    /// an automatic 400 on failed model validation before any action body runs; the [controller]
    /// token resolves to IPGProvider.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    public class IPGProviderController : ControllerBase
    {

        private readonly IIPGProviderService _IPGProviderService;
        private readonly IIPGCurrencyService _IPGCurrencyService;

        private readonly Log _log;

        public IPGProviderController(IIPGProviderService providerService, IIPGCurrencyService currencyService, Log log)
        {
            _IPGCurrencyService = currencyService;
            _IPGProviderService = providerService;
            _log = log;
        }

        /// <summary>
        /// List IPGProviders
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Authorize]
        [HttpPost("list")]
        public async Task<IActionResult> List(BaseRequest request)
        {
            var response = await _IPGProviderService.List(request);

            // Copying StatusCode from the response means a failure reported by the service reaches
            // the client as that status with the same JSON body; nothing here catches exceptions,
            // so a throwing service call falls through to the pipeline's error handling.
            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// Enable / Disable IPGProvider
        /// </summary>
        /// <returns></returns>
        [Authorize]
        [HttpPost("disable")]
        public async Task<IActionResult> EnableDisable(IPGProviderEnableDisableRequest request)
        {
            // One route serves both directions, so whether the provider ends up enabled or
            // disabled is decided by the request contents and the service, not by this action.
            var response = await _IPGProviderService.EnableDisable(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// Make IPGProvider's status as Approved
        /// </summary>
        /// <returns></returns>
        [Authorize]
        [HttpPost("approve")]
        public async Task<IActionResult> Approval(ApprovalRequest request)
        {
            var response = await _IPGProviderService.Approval(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// List all IPGProvider Currency
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Authorize]
        [HttpPost("currency/list")]
        public async Task<IActionResult> CurrencyList(IPGCurrencyListRequest request)
        {
            var response = await _IPGCurrencyService.List(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// Save(create / update) single IPGProvider Currency
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [Authorize]
        [HttpPost("currency/save")]
        public async Task<IActionResult> CurrencySave(IPGCurrencyCreateRequest request)
        {
            var response = await _IPGCurrencyService.Save(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }

        /// <summary>
        /// Make IPGProvider Currency's status as Approved
        /// </summary>
        /// <returns></returns>
        [Authorize]
        [HttpPost("currency/approve")]
        public async Task<IActionResult> CurrencyApprove(ApprovalRequest request)
        {
            // This uses the same ApprovalRequest type as provider approval, and the target is a
            // currency only because the call goes to the currency service.
            var response = await _IPGCurrencyService.Approval(request);

            return new JsonResult(response)
            {
                StatusCode = response.StatusCode
            };
        }
    }
}
