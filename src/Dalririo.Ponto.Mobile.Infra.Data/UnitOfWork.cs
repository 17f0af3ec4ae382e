/*
 * Commits or discards the changes pending on the injected context.
 */
using Dalririo.Ponto.Mobile.Domain.Interfaces;
using Dalririo.Ponto.Mobile.Infra.Data.Context;

namespace Dalririo.Ponto.Mobile.Infra.Data
{
    public class UnitOfWork : IUnitOfWork
    {
        private readonly DalririoPontoMobileContext _context;

        public UnitOfWork(DalririoPontoMobileContext context)
        {
            _context = context;
        }

        public Task<int> CommitAsync(CancellationToken cancellationToken = default)
        {
            // The task's result is the number of entries written.
            return _context.SaveChangesAsync(cancellationToken);
        }

        public Task RollbackAsync(CancellationToken cancellationToken = default)
        {
            // Clear detaches every tracked entity, so staged additions and edits are dropped;
            // nothing already saved is undone.
            _context.ChangeTracker.Clear();
            return Task.CompletedTask;
        }
    }
}
