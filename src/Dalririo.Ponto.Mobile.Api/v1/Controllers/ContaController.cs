/*
 * Exposes the version 1 account endpoints: login, new-user registration and its code validation,
 * setting the initial password, password change and recovery, and profile lookup. Each action only
 * forwards a command to MediatR's ISender and wraps the handler's result, or a fixed message, in a
 * 200 response. The controller requires the User role. Every action except AlterarSenhaAsync and
 * BuscarPerfilAsync opts out with AllowAnonymous.
 */
namespace Dalririo.Ponto.Mobile.Api.v1.Controllers
{
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Domain.DTO;
    using Domain.Interfaces.Services;
    using MediatR;

    [ApiController]
    [ApiVersion("1.0")]
    [Route("/v{version:apiVersion}/[controller]")]
    [Authorize(Roles = "User")]
    public class ContaController : ControllerBase
    {
        private readonly ISender _sender;

        public ContaController( ISender sender)
        {
            _sender = sender;
        }

        /// <summary>Login do usuário</summary>
        [HttpPost]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result<string>), StatusCodes.Status200OK)]
        [Route("Login")]
        public async Task<IActionResult> LoginAsync(LoginCommand command)
        {
            // The handler's result is returned as it comes, documented as Result<string>.
            var response = await _sender.Send(command);
            return Ok(response);
        }

        /// <summary>Cria um novo usuário no sistema</summary>
        [HttpPost]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Usuario/Novo")]
        public async Task<IActionResult> NovoUsuarioAsync(NovoUsuarioCommand command)
        {
            // The reply is fixed whatever the handler does, so it doesn't reveal whether the
            // e-mail is registered.
            await _sender.Send(command);

            return Ok(new Result(true, "Se esse e-mail estiver vinculado ao seu cadastro você receberá as instruções de acesso."));
        }

        /// <summary>Valida o token para o novo usuário</summary>
        [HttpGet("Usuario/Novo/{code}")]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        public  async Task<IActionResult> ValidarTokenNovoUsuarioAsync([FromRoute] string code)
        {
            // The code comes from the route and is applied through SetCode, not by body binding.
            var command = new ValidarTokenNovoUsuarioCommand();
            command.SetCode(code);
            var response = await _sender.Send(command);
            return Ok(response);
        }

        /// <summary>Atualiza o cadastro do usuário com a senha provisória</summary>
        [HttpPut]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Usuario/Novo/Senha/{code}")]
        public async Task<IActionResult> NovoUsuarioCadastroSenhaAsync(
            [FromRoute] string code, NovoUsuarioCadastroSenhaCommand command)
        {
            // The route code is applied after the body is bound, so the route value is the one
            // sent.
            command.SetCode(code);
            await _sender.Send(command);
            return Ok(new Result(true));
        }

        /// <summary>Atualiza a senha do usuario</summary>
        [HttpPut]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Senha")]
        public async Task<IActionResult> AlterarSenhaAsync(AlterarSenhaCommand command)
        {
            // This requires an authenticated User. The handler's result is discarded and a bare
            // success Result is returned.
            await _sender.Send(command);

            return Ok(new Result(true));
        }

        /// <summary>Solicitar recuperação de senha do usuario</summary>
        [HttpPost]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Senha/Recuperar")]
        public async Task<IActionResult> SolicitarRecuperacaoSenhaAsync(SolicitarRecuperarSenhaUsuarioCommand command)
        {
            // The same message is returned whether or not the address matches a user.
            await _sender.Send(command);

            return Ok(new Result(true, "Solicitação efetuada com sucesso. Se esse e-mail estiver vinculado ao seu cadastro você receberá as instruções de recuperação da sua senha."));
        }

        /// <summary>Recuperação de senha do usuario</summary>
        [HttpPost]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        [Route("Senha/Recuperar/{code}")]
        public async Task<IActionResult> RecuperarSenhaAsync([FromRoute] string code, RecuperarSenhaUsuarioCommand command)
        {
            // The route code is set on the bound command before sending, and success is reported
            // with a fixed message.
            command.SetCode(code);
            await _sender.Send(command);

            return Ok(new Result(true, "Senha nova criada com sucesso!"));
        }

        /// <summary>Valida o token para recuperação de senha</summary>
        [HttpGet("Senha/Recuperar/Validar/{code}")]
        [AllowAnonymous]
        [Produces("application/json")]
        [ProducesResponseType(typeof(Result), StatusCodes.Status200OK)]
        public async Task<IActionResult> ValidarTokenRecuperarSenhaAsync([FromRoute] string code)
        {
            // This follows the same route-code pattern as ValidarTokenNovoUsuarioAsync, returning
            // the handler's result directly.
            var command = new ValidarTokenRecuperarSenhaCommand();
            command.SetCode(code);
            var response = await _sender.Send(command);
            return Ok(response);
        }

        /// <summary>Buscar perfil do usuario</summary>
        [HttpGet]
        [Produces("application/json")]
        [ProducesResponseType(typeof(PerfilViewModel), StatusCodes.Status200OK)]
        public async Task<IActionResult> BuscarPerfilAsync()
        {
            // An empty command is sent, and the response is documented as a PerfilViewModel.
            var response = await _sender.Send(new BuscarPerfilCommand());
            return Ok(response);
        }
    }
}
