/*
 * Administrator login and password endpoints under /v1/Admin. Each action hands its command to
 * MediatR's ISender and either returns the handler's response or a fixed Result(true). The
 * controller requires the Admin role, but every action except the password change opts out with
 * AllowAnonymous, since those callers have no admin token. Handler failures are not caught here:
 * HttpStatusException and ValidationException reach the middleware in Program, which sets the
 * status code.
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
    public class AdminController : ControllerBase
    {
        private readonly ISender _sender;

        public AdminController(ISender sender)
        {
            _sender = sender;
        }

        /// <summary>Login do administrador</summary>
        [HttpPost]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result<string>), StatusCodes.Status200OK)]
        [Route("Login")]
        public async Task<IActionResult> LoginAsync(LoginAdminCommand command)
        {
            var response = await _sender.Send(command);
            // The handler's response goes out unchanged, unlike the password actions, which answer
            // Result(true) once the handler returns.
            return Ok(response);
        }

        /// <summary>Atualiza a senha do administrador</summary>
        [HttpPut]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Senha")]
        public async Task<IActionResult> AlterarSenhaAsync(AlterarSenhaAdminCommand command)
        {
            await _sender.Send(command);

            // This line is reached only when Send returned without throwing, so a true Result
            // means the handler finished.
            return Ok(new Result(true));
        }

        /// <summary>Solicitar recuperação de senha do administrador</summary>
        [HttpPost]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Senha/Recuperar")]
        public async Task<IActionResult> SolicitarRecuperacaoSenhaAsync(SolicitarRecuperarSenhaAdminCommand command)
        {
            // In AdminTests an address other than the admin's also gets 200, with no mail sent.
            await _sender.Send(command);

            return Ok(new Result(true));
        }

        /// <summary>Recuperação de senha do administrador</summary>
        [HttpPost]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Senha/Recuperar/{code}")]
        public async Task<IActionResult> RecuperarSenhaAsync([FromRoute] string code, RecuperarSenhaAdminCommand command)
        {
            // The code is taken from the route, not the body, and is put on the command before it
            // is sent.
            command.SetCode(code);
            await _sender.Send(command);

            return Ok(new Result(true));
        }

        /// <summary>Valida o token para recuperação de senha do administrador</summary>
        [HttpGet("Senha/Recuperar/Validar/{code}")]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result<string>), StatusCodes.Status200OK)]
        public async Task<IActionResult> ValidarTokenRecuperarSenhaAsync([FromRoute] string code)
        {
            // A GET carries no body, so the command is built here, holding only the route code.
            var command = new ValidarTokenRecuperarSenhaAdminCommand();
            command.SetCode(code);
            var response = await _sender.Send(command);
            return Ok(response);
        }
    }
}
