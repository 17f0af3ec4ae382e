/*
 * Admin-only endpoints under /v1/Configuracao. They read and save the server settings and test the
 * mail and database settings, each by sending a command through ISender. Only the read returns the
 * handler's response. The other actions answer Result(true) once the handler returns, and leave
 * failures to the exception middleware in Program.
 */
namespace Dalririo.Ponto.Mobile.Api.v1.Controllers
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Domain.DTO;
    using MediatR;

    [ApiController]
    [ApiVersion("1.0")]
    [Route("/v{version:apiVersion}/[controller]")]
    [Authorize(Roles = "Admin")]
    public class ConfiguracaoController : ControllerBase
    {
        private readonly ISender _sender;

        public ConfiguracaoController(ISender sender)
        {
            _sender = sender;
        }

        /// <summary>Busca as configurações do servidor</summary>
        [HttpGet]
        [Produces("application/json")]
        [ProducesResponseType(typeof(ConfiguracaoViewModel), StatusCodes.Status200OK)]
        public async Task<IActionResult> BuscarAsync()
        {
            // The command carries no input, so a new instance is sent on each call.
            var response = await _sender.Send(new BuscarConfiguracaoCommand());
            return Ok(response);
        }

        /// <summary>Salva as configurações do servidor</summary>
        [HttpPut]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        public async Task<IActionResult> SalvarAsync(SalvarConfiguracaoCommand command)
        {
            await _sender.Send(command);
            // Reached only when the handler returns; a ValidationException from it becomes 400 in
            // Program's middleware instead.
            return Ok(new Result(true));
        }

        /// <summary>Envia um e-mail de teste com as configurações informadas</summary>
        [HttpPost("Teste/Email")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        public async Task<IActionResult> TestarEmailAsync(TesteConfiguracaoEmailCommand command)
        {
            await _sender.Send(command);
            return Ok(new Result(true));
        }

        /// <summary>Testa a conexão com o banco de dados</summary>
        [HttpPost("Teste/BancoDados")]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        public async Task<IActionResult> TestarBancoDadosAsync()
        {
            // The command has no input, so whatever settings it tests are found by the handler,
            // not sent in the request.
            await _sender.Send(new TesteConfiguracaoBancoDadosCommand());
            return Ok(new Result(true));
        }
    }
}
