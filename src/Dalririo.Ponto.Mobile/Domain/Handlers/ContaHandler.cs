/*
 * Handles account commands dispatched through MediatR: login, password recovery, first-access
 * registration, profile lookup and password change. Employees are looked up through
 * IFuncionarioRepository, while IUsuarioService issues login tokens, records login attempts, keeps
 * one-time codes mapped to a CPF string and exposes the current user's ids. Recovery and first
 * access share one code store: an email request creates a code, the emailed link carries it, a
 * validate command checks it, and a final command sets the password, commits, then deletes the
 * code. Changes persist only through IUnitOfWork.CommitAsync after Atualizar.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Domain.Exceptions;
using Dalririo.Ponto.Mobile.Domain.Extensions;
using Dalririo.Ponto.Mobile.Domain.Interfaces;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using Dalririo.Ponto.Mobile.Domain.Resources;
using Dalririo.Ponto.Mobile.Domain.Validators;
using Dalririo.Ponto.Mobile.Options;
using Dalririo.Quiosque.Domain.Services.Templates;
using MediatR;
using System;
using System.Net.Mail;
using System.Security.Claims;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using BaseUrlOptions = Dalririo.Ponto.Mobile.Options.BaseUrlOptions;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Logging;

namespace Dalririo.Ponto.Mobile.Domain.Handlers
{
    public class ContaHandler :
         IRequestHandler<LoginCommand, Result<string>>,
         IRequestHandler<SolicitarRecuperarSenhaUsuarioCommand>,
         IRequestHandler<RecuperarSenhaUsuarioCommand>,
         IRequestHandler<NovoUsuarioCommand>,
         IRequestHandler<BuscarPerfilCommand, PerfilViewModel>,
         IRequestHandler<AlterarSenhaCommand>,
         IRequestHandler<ValidarTokenRecuperarSenhaCommand, Result<string>>,
         IRequestHandler<ValidarTokenNovoUsuarioCommand, Result<string>>,
         IRequestHandler<NovoUsuarioCadastroSenhaCommand>
    {
        private readonly IFuncionarioRepository _funcionarioRepository;
        private readonly IUsuarioService _usuarioService;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IEmailService _emailService;

        private readonly NovoUsuarioMailTemplate _novoUsuarioMailTemplate;
        private readonly EsqueciSenhaMailTemplate _esqueciSenhaMailTemplate;
        private readonly BaseUrlOptions _baseUrlOptions;
        private readonly ILogger<ContaHandler> _logger;
        private readonly IVersaoPontoRepository _versaoPontoRepository;

        /// <summary>
        /// Only the Value of the options snapshot is kept, read once per handler instance.
        /// </summary>
        public ContaHandler(IFuncionarioRepository funcionarioRepository, IUsuarioService usuarioService, IUnitOfWork unitOfWork,
                            IEmailService emailService, NovoUsuarioMailTemplate novoUsuarioMailTemplate,
                            EsqueciSenhaMailTemplate esqueciSenhaMailTemplate,
                            IOptionsSnapshot<BaseUrlOptions> baseUrlOptions, ILogger<ContaHandler> logger,
                            IVersaoPontoRepository versaoPontoRepository)
        {
            _funcionarioRepository = funcionarioRepository;
            _usuarioService = usuarioService;
            _unitOfWork = unitOfWork;
            _emailService = emailService;
            _novoUsuarioMailTemplate = novoUsuarioMailTemplate;
            _esqueciSenhaMailTemplate = esqueciSenhaMailTemplate;
            _baseUrlOptions = baseUrlOptions.Value;
            _versaoPontoRepository = versaoPontoRepository;
            _logger = logger;
        }

        /// <summary>
        /// Authenticates by CPF and password and returns a token carrying the employee's role and
        /// ids as claims; every failure throws UnauthorizedException, and an unknown CPF gets the
        /// same message as a wrong password.
        /// </summary>
        public async Task<Result<string>> Handle(LoginCommand request, CancellationToken cancellationToken)
        {
            var versao = await _versaoPontoRepository.BuscarAsync(cancellationToken);
            // A missing version record blocks all logins, checked before the CPF is even parsed.
            if (versao == null) throw new UnauthorizedException(Strings.VersaoIncompativel);

            // Non-digits are stripped first, so 987.654.321-00 becomes 98765432100; input with no
            // digits, or too many to fit in a long, fails TryParse and gets the same credentials
            // error.
            if (!long.TryParse(Regex.Replace(request.Cpf, "[^0-9]", string.Empty), out long cpf))
                throw new UnauthorizedException(Strings.UsuarioEOuSenhaIncorretos);

            var funcionario = await _funcionarioRepository.BuscarPorCpfAsync(cpf, cancellationToken);
            // The attempt is recorded after the lookup but before the password check, so it counts
            // for unknown CPFs and wrong passwords as well as for successful logins.
            await _usuarioService.AdicionarTentativaLoginAsync(cpf.ToString(), cancellationToken);
            if (funcionario == null || !funcionario.CompararSenha(request.Senha))
                throw new UnauthorizedException(Strings.UsuarioEOuSenhaIncorretos);

            // LoginAsync receives the digits-only CPF, the same key format used for attempts;
            // building the claims requires Empresa and Pis to be loaded on the employee.
            string token = await _usuarioService.LoginAsync(cpf.ToString(), new Claim[] {
                    new Claim(ClaimTypes.Role, Enumerators.DalririoRoles.User),
                    new Claim(ClaimTypes.Name, funcionario.Nome),
                    new Claim(Enumerators.DalririoClaimTypes.EmpresaId, funcionario.Empresa.Id.ToString()),
                    new Claim(Enumerators.DalririoClaimTypes.EstabelecimentoId, funcionario.EstabelecimentoId.ToString()),
                    new Claim(Enumerators.DalririoClaimTypes.Matricula, funcionario.Matricula.ToString()),
                    new Claim(Enumerators.DalririoClaimTypes.Pis, funcionario.Pis.Numero.ToString())
                }, cancellationToken);
            return new Result<string>(true, token);
        }

        /// <summary>
        /// Sends a recovery link to the employee registered under the email; when none matches it
        /// returns normally without sending anything, so the caller sees the same result either
        /// way.
        /// </summary>
        public async Task<Unit> Handle(SolicitarRecuperarSenhaUsuarioCommand request, CancellationToken cancellationToken)
        {
            var funcionario = await _funcionarioRepository.BuscarPorEmailAsync(request.Email, cancellationToken);
            if (funcionario != null)
            {
                // The code is issued against the CPF number as a string, and
                // BuscarRecuperacaoSenhaAsync later resolves it back to that string.
                string code = await _usuarioService.SolicitarRecuperacaoSenhaAsync(funcionario.Cpf.Numero.ToString(), cancellationToken);

                var assunto = "Restaurar senha";
                // Only the first space-separated word of the name is used for the greeting,
                // lower-cased and then passed to ToTitleCase.
                var nome = funcionario.Nome.Split(' ')[0].ToLower().ToTitleCase();
                // The code travels as the last path segment of the app URL, after the
                // conta/nova-senha hash route.
                var urlAcao = $"{_baseUrlOptions.UrlAplicacao}/#/conta/nova-senha/{code}";

                _logger.LogWarning($"Envio e-mail: Solicitação de recuperação de senha");
                var esqueciSenhaMailTemplateOptions = new EsqueciSenhaMailTemplateOptions(assunto, nome, urlAcao);
                string html = await _esqueciSenhaMailTemplate.BuildAsync(esqueciSenhaMailTemplateOptions.GetProperties(), cancellationToken);
                await _emailService.SendMail(new MailAddress(request.Email), assunto, html, true, cancellationToken);
            }
            return Unit.Value;
        }

        /// <summary>
        /// Resolves the code to a CPF, sets and commits the new password, then deletes the code so
        /// it can't be used again.
        /// </summary>
        public async Task<Unit> Handle(RecuperarSenhaUsuarioCommand request, CancellationToken cancellationToken)
        {
            string? cpf = await _usuarioService.BuscarRecuperacaoSenhaAsync(request.Code, cancellationToken);
            if (cpf == null) throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);

            // If the stored value isn't a number, the update is skipped, the method still returns
            // normally and the code stays in place.
            if (long.TryParse(cpf, out long cpfNumero))
            {
                var funcionario = await _funcionarioRepository.BuscarPorCpfAsync(cpfNumero, cancellationToken);
                if (funcionario == null)
                    throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);
                // AlterarSenha throws ArgumentException for a blank new password before anything
                // is saved.
                funcionario.AlterarSenha(request.NovaSenha);
                _funcionarioRepository.Atualizar(funcionario);
                await _unitOfWork.CommitAsync(cancellationToken);
                // Because the code is deleted only after the commit, a failed commit leaves the
                // code valid for a retry.
                await _usuarioService.RemoverRecuperacaoSenhaAsync(cpf, cancellationToken);
            }
            return Unit.Value;
        }

        /// <summary>
        /// Only checks that the code maps to an existing employee; nothing is consumed, so the same
        /// code still works for RecuperarSenhaUsuarioCommand afterwards.
        /// </summary>
        public async Task<Result<string>> Handle(ValidarTokenRecuperarSenhaCommand request, CancellationToken cancellationToken)
        {
            var cpf = await _usuarioService.BuscarRecuperacaoSenhaAsync(request.Code, cancellationToken);
            if (cpf == null)
                throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);
            // Unlike the TryParse in the recovery handler, long.Parse throws FormatException if
            // the stored value isn't numeric.
            var funcionario = await _funcionarioRepository.BuscarPorCpfAsync(long.Parse(cpf), cancellationToken);
            if (funcionario == null)
                throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);

            return new Result<string>(true, string.Empty);
        }

        /// <summary>
        /// Emails a first-access link only when the employee found by email has a null or empty
        /// Senha; an unknown email, or an employee who already has a password, returns normally
        /// with no email.
        /// </summary>
        public async Task<Unit> Handle(NovoUsuarioCommand request, CancellationToken cancellationToken)
        {
            var funcionario = await _funcionarioRepository.BuscarPorEmailAsync(request.Email, cancellationToken);


            if (funcionario != null)
            {
                if (funcionario.Senha == null || funcionario.Senha == string.Empty)
                {
                    // Reuses the password-recovery code store, so this code is also accepted by
                    // the recovery handlers, and a recovery code is accepted here.
                    string code = await _usuarioService.SolicitarRecuperacaoSenhaAsync(funcionario.Cpf.Numero.ToString(), cancellationToken);

                    var assunto = "Novo usuário";
                    var nome = funcionario.Nome.Split(' ')[0].ToLower().ToTitleCase();
                    // Same URL shape as recovery, but with the conta/novo-usuario route.
                    var urlAcao = $"{_baseUrlOptions.UrlAplicacao}/#/conta/novo-usuario/{code}";

                    _logger.LogWarning($"Envio e-mail: Novo usuário");
                    var novoUsuarioMailTemplateOptions = new NovoUsuarioMailTemplateOptions(assunto, nome, urlAcao);
                    string html = await _novoUsuarioMailTemplate.BuildAsync(novoUsuarioMailTemplateOptions.GetProperties(), cancellationToken);
                    await _emailService.SendMail(new MailAddress(request.Email), assunto, html, true, cancellationToken);
                }
            }
            return Unit.Value;
        }

        /// <summary>
        /// Same check as for ValidarTokenRecuperarSenhaCommand against the shared code store, so a
        /// recovery code also validates here.
        /// </summary>
        public async Task<Result<string>> Handle(ValidarTokenNovoUsuarioCommand request, CancellationToken cancellationToken)
        {
            var cpf = await _usuarioService.BuscarRecuperacaoSenhaAsync(request.Code, cancellationToken);
            if (cpf == null)
                throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);
            var funcionario = await _funcionarioRepository.BuscarPorCpfAsync(long.Parse(cpf), cancellationToken);
            if (funcionario == null)
                throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);

            return new Result<string>(true, string.Empty);
        }

        /// <summary>
        /// Sets the first password from a code, with the same commit-then-delete order as
        /// RecuperarSenhaUsuarioCommand; a non-numeric stored value throws from long.Parse instead
        /// of being skipped.
        /// </summary>
        public async Task<Unit> Handle(NovoUsuarioCadastroSenhaCommand request, CancellationToken cancellationToken)
        {
            var cpf = await _usuarioService.BuscarRecuperacaoSenhaAsync(request.Code, cancellationToken);
            if (cpf == null)
                throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);
            var funcionario = await _funcionarioRepository.BuscarPorCpfAsync(long.Parse(cpf), cancellationToken);
            if (funcionario == null)
                throw new NotFoundException(Strings.CodigoInvalidoSoliciteRecuperacaoDeSenhaNovamente);
            funcionario.AlterarSenha(request.NovaSenha);
            _funcionarioRepository.Atualizar(funcionario);
            await _unitOfWork.CommitAsync(cancellationToken);
            await _usuarioService.RemoverRecuperacaoSenhaAsync(cpf, cancellationToken);
            return Unit.Value;
        }

        /// <summary>
        /// The profile is chosen only by the current user's ids from IUsuarioService; nothing in
        /// the request is read, and the repository task is returned without being awaited.
        /// </summary>
        public Task<PerfilViewModel> Handle(BuscarPerfilCommand request, CancellationToken cancellationToken)
        {
            var empresaId = _usuarioService.EmpresaId;
            var estabelecimentoId = _usuarioService.EstabelecimentoId;
            var funcionarioId = _usuarioService.FuncionarioId;
            return _funcionarioRepository.BuscarPerfilAsync(empresaId, estabelecimentoId, funcionarioId, cancellationToken);
        }

        /// <summary>
        /// Changes the current user's password using ids from IUsuarioService, not from the
        /// request; only NovaSenha is read from the command.
        /// </summary>
        public async Task<Unit> Handle(AlterarSenhaCommand request, CancellationToken cancellationToken)
        {
            var empresaId = _usuarioService.EmpresaId;
            var estabelecimentoId = _usuarioService.EstabelecimentoId;
            var funcionarioId = _usuarioService.FuncionarioId;

            var funcionario = await _funcionarioRepository.BuscarAsync(empresaId, estabelecimentoId, funcionarioId, cancellationToken);
            funcionario.AlterarSenha(request.NovaSenha);
            _funcionarioRepository.Atualizar(funcionario);
            await _unitOfWork.CommitAsync(cancellationToken);
            return Unit.Value;
        }
    }
}
