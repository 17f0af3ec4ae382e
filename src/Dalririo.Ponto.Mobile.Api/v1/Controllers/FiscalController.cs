/*
 * Declares the versioned Fiscal controller for the User role, with ISender injected but no
 * actions, so it serves no endpoints.
 */
namespace Dalririo.Ponto.Mobile.Api.v1.Controllers
{
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using MediatR;

    [ApiController]
    [ApiVersion("1.0")]
    [Route("/v{version:apiVersion}/[controller]")]
    [Authorize(Roles = "User")]
    public class FiscalController : ControllerBase
    {
        private readonly ISender _sender;

        public FiscalController(ISender sender)
        {
            _sender = sender;
        }
    }
}
