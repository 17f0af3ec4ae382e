/*
 * Exposes the time-punch endpoints for users in the User role: listing today's punches,
 * registering one, and synchronizing a batch. Each action forwards its command to MediatR's
 * ISender and answers 200.
 */
namespace Dalririo.Ponto.Mobile.Api.v1.Controllers
{
    using System.Threading.Tasks;
    using Domain.DTO;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;

    [ApiController]
    [ApiVersion("1.0")]
    [Route("/v{version:apiVersion}/[controller]")]
    [Authorize(Roles = "User")]
    public class MarcacaoController : ControllerBase
    {
        private readonly ISender _sender;

        public MarcacaoController(ISender sender)
        {
            _sender = sender;
        }

        /// <summary>Busca as marcações/batidas do dia</summary>
        [HttpGet]
        [ProducesResponseType(typeof(IEnumerable<MarcacaoViewModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> BuscarMarcacoesDiaAsync()
        {
            var marcacoes = await _sender.Send(new BuscarMarcacoesDiaCommand());
            return Ok(marcacoes);
        }

        /// <summary>Adiciona uma marcação/batida</summary>
        [HttpPost]
        [ProducesResponseType(StatusCodes.Status200OK)]
        public async Task<IActionResult> RegistrarAsync([FromBody] RegistrarMarcacaoCommand command)
        {
            // Registering answers with an empty 200, and any handler output is discarded.
            await _sender.Send(command);
            return Ok();
        }

        /// <summary>Sincroniza as marcações/batidas</summary>
        [HttpPost("Sincronizar")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        public async Task<IActionResult> SincronizarAsync([FromBody] SincronizarMarcacoesCommand command)
        {
            // The handler's result, held as marcacoesAdulteradas, is sent back as the response
            // body.
            var marcacoesAdulteradas = await _sender.Send(command);
            return Ok(marcacoesAdulteradas);
        }
    }
}
