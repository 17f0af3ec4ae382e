/*
 * Handles time-punch commands for the current user: listing today's punches, registering one punch
 * and syncing a batch recorded on the device. Each command takes company, establishment and
 * employee ids from IUsuarioService and first passes the Permissao check. A punch is accepted only
 * if a hash rebuilt from its local time, zone name and Gmt equals the hash sent with it. After
 * each commit, IntegrarMarcacoes may push punches to the integration service, depending on the
 * DalririoCloud option.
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
using MediatR;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeZoneConverter;

namespace Dalririo.Ponto.Mobile.Domain.Handlers
{
    internal class MarcacaoHandler :
         IRequestHandler<BuscarMarcacoesDiaCommand, IEnumerable<MarcacaoViewModel>>,
         IRequestHandler<RegistrarMarcacaoCommand>,
         IRequestHandler<SincronizarMarcacoesCommand, IEnumerable<MarcacaoAdulteradaViewModel>>
    {
        private readonly IMarcacaoRepository _marcacaoRepository;
        private readonly IFuncionarioRepository _funcionarioRepository;
        private readonly IUsuarioService _usuarioService;
        private readonly IUnitOfWork _unitOfWork;
        private readonly IIntegracaoService _integracaoService;
        private readonly IntegracaoOptions _integracaoOptions;
        private readonly IFuncionarioConfiguracaoRepository _funcionarioConfiguracaoRepository;
        /// <summary>
        /// Keeps only the Value of the options snapshot, read once per instance.
        /// </summary>
        public MarcacaoHandler(IMarcacaoRepository marcacaoRepository, IFuncionarioRepository funcionarioRepository, IUsuarioService usuarioService,
                               IUnitOfWork unitOfWork, IIntegracaoService integracaoService, IFuncionarioConfiguracaoRepository funcionarioConfiguracaoRepository,
                               ILicencaRepository licencaRepository, IOptionsSnapshot<IntegracaoOptions> integracaoOptions)
        {
            _marcacaoRepository = marcacaoRepository;
            _funcionarioRepository = funcionarioRepository;
            _usuarioService = usuarioService;
            _unitOfWork = unitOfWork;
            _integracaoService = integracaoService;
            _funcionarioConfiguracaoRepository = funcionarioConfiguracaoRepository;
            _integracaoOptions = integracaoOptions.Value;
        }

        public async Task<IEnumerable<MarcacaoViewModel>> Handle(BuscarMarcacoesDiaCommand request, CancellationToken cancellationToken)
        {
            long empresaId = _usuarioService.EmpresaId;
            long estabelecimentoId = _usuarioService.EstabelecimentoId;
            long funcionarioId = _usuarioService.FuncionarioId;
            // DateTime.Today is the server's local date, so the listed day follows the server's
            // clock, not the user's zone.
            await Permissao(empresaId, estabelecimentoId, funcionarioId, cancellationToken);
            return await _marcacaoRepository.BuscarMarcacoesDia(empresaId, estabelecimentoId, funcionarioId, DateTime.Today, cancellationToken);
        }

        public async Task<Unit> Handle(RegistrarMarcacaoCommand request, CancellationToken cancellationToken)
        {
            long empresaId = _usuarioService.EmpresaId;
            long estabelecimentoId = _usuarioService.EstabelecimentoId;
            long funcionarioId = _usuarioService.FuncionarioId;

            await Permissao(empresaId, estabelecimentoId, funcionarioId, cancellationToken);

            var funcionario = await _funcionarioRepository.BuscarAsync(empresaId, estabelecimentoId, funcionarioId, cancellationToken);
            // Registering a punch asks for the password again even with a valid token; a missing
            // employee gets the same error.
            if (funcionario == null || !funcionario.CompararSenha(request.Senha))
                throw new UnauthorizedException(Strings.SenhaIncorreta);

            // TZConvert resolves the request's zone name and throws if it is unknown; the UTC
            // instant is converted to that zone's wall-clock time, and the Marcacao is built with
            // that local time.
            var localTimeZone = TZConvert.GetTimeZoneInfo(request.TimeZone);
            var dateTime = TimeZoneInfo.ConvertTimeFromUtc(request.DataHoraUtc, localTimeZone);

            var marcacao = new Marcacao(funcionario, dateTime)
            {
                Gmt = request.Gmt.ToString(),
                Geolocalizacao = request.Coordenadas?.ToString() ?? string.Empty,
                Nsr = request.Nsr
            };

            // The string is the local time cut to the minute with seconds forced to 00, then the
            // zone name and Gmt, joined by |; e.g. 08:05:42 enters as 08:05:00. The / and : in the
            // format take the current culture's separators, so the device must build the exact
            // same string for the hashes to match.
            var hashSync = $"{dateTime:dd/MM/yyyy HH:mm:00}|{request.TimeZone}|{request.Gmt}".ToHash();

            // On mismatch the Marcacao already built is discarded and nothing is saved.
            if (hashSync != request.Hash)
            {
                throw new BadRequestException($"As informações referente ao registro do dia {dateTime:dd/MM/yyyy HH:mm} são inválidas! " +
                    $"Devido a isso, não serão sincronizadas por conta de violação no registro contido no dispositivo. Em caso de dúvidas, acione o seu gestor ou RH.");
            }

            _marcacaoRepository.Adicionar(marcacao);
            // Integration runs only after the commit succeeds; a failing commit throws and skips
            // it.
            await _unitOfWork.CommitAsync(cancellationToken);
            await IntegrarMarcacoes(cancellationToken);

            return Unit.Value;
        }

        /// <summary>
        /// Checks each punch in the batch on its own: mismatched ones are returned with their Nsr
        /// and local time, matching ones are added; one commit then saves every accepted punch, and
        /// it runs even when none were accepted.
        /// </summary>
        public async Task<IEnumerable<MarcacaoAdulteradaViewModel>> Handle(SincronizarMarcacoesCommand request, CancellationToken cancellationToken)
        {
            long empresaId = _usuarioService.EmpresaId;
            long estabelecimentoId = _usuarioService.EstabelecimentoId;
            long funcionarioId = _usuarioService.FuncionarioId;

            await Permissao(empresaId, estabelecimentoId, funcionarioId, cancellationToken);

            // Unlike RegistrarMarcacaoCommand, no password is asked here.
            var funcionario = await _funcionarioRepository.BuscarAsync(empresaId, estabelecimentoId, funcionarioId, cancellationToken);

            List<MarcacaoCommand> listaMarcacoes = request.Marcacoes.ToList();

            var marcacoesInvalidas = new List<MarcacaoAdulteradaViewModel>();

            foreach (var marcacaoCommand in listaMarcacoes)
            {
                // An unknown zone name on any item throws before the commit, so none of the batch
                // is saved.
                var localTimeZone = TZConvert.GetTimeZoneInfo(marcacaoCommand.TimeZone);
                var dateTime = TimeZoneInfo.ConvertTimeFromUtc(marcacaoCommand.DataHoraUtc, localTimeZone);

                // Same hash recipe as in RegistrarMarcacaoCommand; the two must change together.
                var hashSync = $"{dateTime:dd/MM/yyyy HH:mm:00}|{marcacaoCommand.TimeZone}|{marcacaoCommand.Gmt}".ToHash();

                if (hashSync != marcacaoCommand.Hash)
                {
                    marcacoesInvalidas.Add(new MarcacaoAdulteradaViewModel
                    {
                        Nsr = marcacaoCommand.Nsr,
                        DataHora = dateTime
                    });
                }

                else
                {
                    var marcacao = new Marcacao(funcionario, dateTime)
                    {
                        Gmt = marcacaoCommand.Gmt.ToString(),
                        Geolocalizacao = marcacaoCommand.Coordenadas?.ToString() ?? string.Empty,
                        Nsr = marcacaoCommand.Nsr,
                    };
                    _marcacaoRepository.Adicionar(marcacao);
                }
            }

            await _unitOfWork.CommitAsync(cancellationToken);
            await IntegrarMarcacoes(cancellationToken);

            // An empty list means every punch was accepted, and it is also the result for an empty
            // batch.
            return marcacoesInvalidas;
        }

        /// <summary>
        /// Called after each commit; the integration service is invoked only when DalririoCloud is
        /// false.
        /// </summary>
        private async Task IntegrarMarcacoes(CancellationToken cancellationToken)
        {
            if (!_integracaoOptions.DalririoCloud)
                await _integracaoService.IntegrarMarcacoes();
        }

        /// <summary>
        /// Denies with UnauthorizedException when UtilizaColetorVirtualWeb is 'N' or is not a
        /// letter or digit, such as a default '\0' or a space; any other letter or digit, e.g. 'S'
        /// or '1', passes. UtilizaAplicativo is not consulted.
        /// </summary>
        private async Task Permissao(long empresaId, long estabelecimentoId, long funcionarioId, CancellationToken cancellationToken)
        {
            var permissoes = await _funcionarioConfiguracaoRepository.BuscarPermissoesAsync(empresaId, estabelecimentoId, funcionarioId, cancellationToken);

            if (permissoes.UtilizaColetorVirtualWeb == 'N' || !char.IsLetterOrDigit(permissoes.UtilizaColetorVirtualWeb))
                throw new UnauthorizedException(Strings.RegistroPontoNaoAutorizado);


        }
    }
}
