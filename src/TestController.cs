/*
 * Exposes GET /Test/test, without the api prefix the other controllers use, which asks
 * IMobileGeneralService to send a test mail and returns its result.
 */
using APay.Annotations;
using APay.Services.Backend;
using APay.Services.Mobile;
using Microsoft.AspNetCore.Mvc;
using System.Threading.Tasks;

namespace API.Controllers
{
    [ApiController]
    [Route("[controller]")]
    public class TestController : ControllerBase
    {
        private readonly ISequenceGenerator _sequenceGenerator;
        private readonly IMobileGeneralService _mobileGeneralService;
        public TestController(
            ISequenceGenerator sequenceGenerator,
            IMobileGeneralService mobileGeneralService
            )
        {
            _sequenceGenerator = sequenceGenerator;
            _mobileGeneralService = mobileGeneralService;
        }

        [Authorize]
        [HttpGet("test")]
        public async Task<IActionResult> Index()
        {
            var response = await _mobileGeneralService.SendTestMail();
            // Wraps the result so the JSON body is an object with a single response property, sent
            // with status 200 when no exception occurs.
            return Ok(new { response });
        }
    }
}
