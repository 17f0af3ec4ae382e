/*
 * Validates a mark registration. The password must be non-empty, and the same employee must not
 * already have a mark at the command's time, which the repository checks.
 */
using System.Threading;
using System.Threading.Tasks;
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using FluentValidation;
using Dalririo.Ponto.Mobile.Domain.Resources;

namespace Dalririo.Ponto.Mobile.Domain.Validators.Marcacao
{
    /// <summary>
    /// Classe que contém as validações de registro de marcação.
    /// </summary>
    public class RegistrarMarcacaoValidator : AbstractValidator<RegistrarMarcacaoCommand>
    {
        private readonly IUsuarioService _usuarioService;
        private readonly IMarcacaoRepository _marcacaoRepository;

        /// <summary>
        /// Construtor do validador do registro de marcação.
        /// </summary>
        public RegistrarMarcacaoValidator(IUsuarioService usuarioService, IMarcacaoRepository marcacaoRepository)
        {
            _usuarioService = usuarioService;
            _marcacaoRepository = marcacaoRepository;
            RuleFor(c => c.Senha).CampoObrigatorio();
            // A duplicate does not become an ordinary validation error. OnFailure throws
            // InvalidOperationException with the already-exists message, which aborts validation.
            RuleFor(c => c.Senha)
                .MustAsync(TerUnicaMarcacaoPorHorario)
                .OnFailure(command => throw new System.InvalidOperationException(Strings.JaExisteUmaMarcacaoNesseHorario));
        }
        
        /// <summary>
        /// The senha value is ignored. The ids come from the current user service and the time from
        /// DataHoraUtc plus Gmt. The repository's true (a mark exists) is negated, so true here
        /// means the rule passes.
        /// </summary>
        public async Task<bool> TerUnicaMarcacaoPorHorario(RegistrarMarcacaoCommand command, string senha, CancellationToken cancellationToken)
        {
            var empresaId = _usuarioService.EmpresaId;
            var estabelecimentoId = _usuarioService.EstabelecimentoId;
            var funcionarioId = _usuarioService.FuncionarioId;
            var dataHora = command.DataHoraUtc;

            return !await _marcacaoRepository.ValidarMarcacaoExistenteAsync(empresaId, estabelecimentoId, funcionarioId, dataHora, command.Gmt, cancellationToken);
        }
    }
}
