/*
 * Entity Framework context holding Usuario rows in an in-memory store named "Usuarios", so data
 * lasts only as long as the process. RecuperacaoSenha and BloqueioSenha are mapped as owned types
 * stored with their user.
 */
namespace Dalririo.Ponto.Mobile.Api.Services
{
    using Microsoft.EntityFrameworkCore;

    internal sealed class UsuarioDbContext : DbContext
    {
        public DbSet<Usuario> Usuarios => Set<Usuario>();

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
            => optionsBuilder.UseInMemoryDatabase("Usuarios");

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);

            modelBuilder.Entity<Usuario>()
                .OwnsOne(u => u.RecuperacaoSenha);
           
            modelBuilder.Entity<Usuario>()
                .OwnsOne(u => u.BloqueioSenha);
        }
    }
}
