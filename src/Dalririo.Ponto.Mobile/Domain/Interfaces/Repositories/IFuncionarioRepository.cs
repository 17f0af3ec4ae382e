/*
 * Employee data access, keyed either by CPF or email or by the company, establishment and employee
 * id triple.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Entities;

namespace Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
public interface IFuncionarioRepository
{
    Task<Funcionario> BuscarPorCpfAsync(long cpf, CancellationToken cancellationToken = default);
    /// <summary>
    /// This is the only lookup declared nullable, so callers must handle an unknown email returning
    /// null.
    /// </summary>
    Task<Funcionario?> BuscarPorEmailAsync(string email, CancellationToken cancellationToken = default);
    /// <summary>
    /// Atualizar is synchronous, takes no token and returns nothing.
    /// </summary>
    void Atualizar(Funcionario funcionario);   
    Task<Funcionario> BuscarAsync(long empresaId, long estabelecimentoId, long funcionarioId, CancellationToken cancellationToken);
    Task<PerfilViewModel> BuscarPerfilAsync(long empresaId, long estabelecimentoId, long funcionarioId, CancellationToken cancellationToken);
}
