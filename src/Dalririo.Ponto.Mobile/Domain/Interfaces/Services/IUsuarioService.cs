/*
 * Defines the authentication operations: recording login attempts, issuing tokens, managing
 * password-recovery codes and reading the current user's claims. EmpresaId, EstabelecimentoId,
 * FuncionarioId and IsInRole are default members built on BuscarClaims, so an implementation gets
 * them just by supplying claims.
 */
using Dalririo.Ponto.Mobile.Domain.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Services;

public interface IUsuarioService
{
    bool Autenticado { get; }

    Task AdicionarTentativaLoginAsync(string usuario, CancellationToken cancellationToken = default);

    Task<string> LoginAsync(string usuario, IEnumerable<Claim> claims, CancellationToken cancellationToken = default);

    Task<string> SolicitarRecuperacaoSenhaAsync(string usuario, CancellationToken cancellationToken = default);

    Task<string> BuscarRecuperacaoSenhaAsync(string token, CancellationToken cancellationToken = default);

    Task RemoverRecuperacaoSenhaAsync(string usuario, CancellationToken cancellationToken = default);

    IEnumerable<Claim> BuscarClaims();

    /// <summary>
    /// Each id takes the first claim of its type. A missing claim throws UnauthorizedException. A
    /// value that is not an integer makes long.Parse throw FormatException, and a value too large
    /// for long throws OverflowException. For example, a claim value "42" returns 42.
    /// </summary>
    internal long EmpresaId
    {
        get
        {
            var valor = BuscarClaims()
                .FirstOrDefault(c => c.Type == Enumerators.DalririoClaimTypes.EmpresaId)?.Value;
            if (valor is null)
                throw new UnauthorizedException("Usuário inválido");
            return long.Parse(valor);
        }
    }

    internal long EstabelecimentoId
    {
        get
        {
            var valor = BuscarClaims()
                .FirstOrDefault(c => c.Type == Enumerators.DalririoClaimTypes.EstabelecimentoId)?.Value;
            if (valor is null)
                throw new UnauthorizedException("Usuário inválido");
            return long.Parse(valor);
        }
    }

    internal long FuncionarioId
    {
        get
        {
            // FuncionarioId is read from the Matricula claim type.
            var valor = BuscarClaims()
                .FirstOrDefault(c => c.Type == Enumerators.DalririoClaimTypes.Matricula)?.Value;
            if (valor is null)
                throw new UnauthorizedException("Usuário inválido");
            return long.Parse(valor);
        }
    }

    /// <summary>
    /// Returns true only if a Role claim has exactly this value; the comparison is ordinal and
    /// case-sensitive.
    /// </summary>
    public bool IsInRole(string role)
    {
        return BuscarClaims().Any(c => c.Type == ClaimTypes.Role && c.Value == role);
    }
}
