/*
 * Returns fixed application details (version, name and description) as an anonymous JSON object
 * that needs no login. The action answers both on the controller route and on its Sobre subpath.
 */
namespace Dalririo.Ponto.Mobile.Api.v1.Controllers
{
    using Domain.DTO;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;

    [ApiController]
    [ApiVersion("1.0")]
    [Route("/v{version:apiVersion}/[controller]")]
    public class SobreController : ControllerBase
    {
        /// <summary>Informações da aplicação</summary>
        [HttpGet]
        [AllowAnonymous]
        [HttpGet("Sobre")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(PerfilViewModel), StatusCodes.Status200OK)]
        public IActionResult Sobre()
        {
            // The values are written in the code, so they change only when this code changes.
            var sobre = new
            {
                versao = "1.0.0",
                nome = "DALRIRIO Ponto",
                descricao = "Registrador Mobile",
            };

            return Ok(sobre);
        }
    }
}
