/*
 * Handles staff sign-in and token refresh. Authenticate has no [Authorize] attribute because the
 * caller has no token yet, while refreshing requires one. Both return the service result with its
 * own StatusCode.
 */
using Microsoft.AspNetCore.Mvc;

using Microsoft.AspNetCore.Http;
using APay.Requests.Backend;
using APay.Common;
using APay.Services.Backend;
using APay.Annotations;
using ApplicationCore.Common;
using Logger_.NET_;

namespace API.Controllers
{
    [ApiController]
    [Route("api/[controller]")]
    public class AuthController : ControllerBase
    {
        private IAuthService _AuthService;
        private Log _log;

        public AuthController(IAuthService authService, Log log)
        {
            _AuthService = authService;
            _log = log;
        }

        [HttpPost]
        public async Task<IActionResult> Authenticate(AuthenticateRequest request)
        {
            var start = "==== Backend Authenticate START ==== ";
            var end = "==== Backend Authenticate END ==== ";
            _log.Info(this.ToString(), start);
            // Only Username goes into the logged object, so no other request field is written to
            // the log.
            _log.Info("Request Data", new { request.Username });

            var result = await _AuthService.Authenticate(request);

            // If Authenticate throws, this END marker is skipped.
            _log.Info(this.ToString(), end);

            return new JsonResult(result) { StatusCode = result.StatusCode };
        }

        [Authorize]
        [HttpPost("token")]
        public async Task<IActionResult> RefreshToken(BaseRequest request)
        {
            var result = await _AuthService.RefreshJwtToken(request);
            return new JsonResult(result) { StatusCode = result.StatusCode };
        }
    }
}
