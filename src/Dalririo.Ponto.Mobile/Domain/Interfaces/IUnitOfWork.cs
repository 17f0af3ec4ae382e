/*
 * Commit returns a count from the commit; rollback returns nothing.
 */
namespace Dalririo.Ponto.Mobile.Domain.Interfaces;

public interface IUnitOfWork
{
    Task<int> CommitAsync(CancellationToken cancellationToken = default);
    Task RollbackAsync(CancellationToken cancellationToken = default);
}
