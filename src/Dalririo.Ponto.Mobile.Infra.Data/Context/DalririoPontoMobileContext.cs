using Dalririo.Ponto.Mobile.Infra.Data.Mappings;
using Microsoft.EntityFrameworkCore;

namespace Dalririo.Ponto.Mobile.Infra.Data.Context
{
    public class DalririoPontoMobileContext : DbContext
    {
        public DalririoPontoMobileContext(DbContextOptions<DalririoPontoMobileContext> options) : base(options)
        {
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // LocalMap comes first: FuncionarioMap's HasPrincipalKey on Departamento would otherwise
            // give it a key before LocalMap makes it a derived type.
            modelBuilder.ApplyConfiguration(new LocalMap());
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(LocalMap).Assembly, t => t != typeof(LocalMap));
        }
    }
}
