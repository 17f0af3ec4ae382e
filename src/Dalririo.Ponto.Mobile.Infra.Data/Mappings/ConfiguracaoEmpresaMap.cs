/*
 * Maps the ConfiguracaoEmpresa entity onto table APO101 for Entity Framework Core, keyed by the
 * company code in CFG_COD_EMPR. Three owned periods, Ponto, Quiosque and Supervisor, each carry a
 * start and end date stored as columns of the same table, with values passed through
 * DateConverter.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class ConfiguracaoEmpresaMap : IEntityTypeConfiguration<ConfiguracaoEmpresa>
    {
        public void Configure(EntityTypeBuilder<ConfiguracaoEmpresa> builder)
        {
            builder.ToTable("APO101");

            // EmpresaId is both the primary key here and the foreign key that EmpresaMap sets to
            // Empresa, so a company has at most one configuration row.
            builder.HasKey(c => c.EmpresaId);

            builder.Property(c => c.EmpresaId)
                .HasColumnName("CFG_COD_EMPR")
                .HasConversion(new LongConverter());

            // Owned types are flattened into APO101, so the three periods need distinct column
            // names even though each reuses the property names DataInicio and DataFim.
            builder.OwnsOne(c => c.Ponto, b =>
            {
                b.Property(p => p.DataInicio)
                    .HasColumnName("CFG_DT_INI")
                    .HasConversion(new DateConverter());

                b.Property(p => p.DataFim)
                    .HasColumnName("CFG_DT_FIM")
                    .HasConversion(new DateConverter());
            });

            builder.OwnsOne(c => c.Quiosque, b =>
            {
                b.Property(p => p.DataInicio)
                    .HasColumnName("CFG_DT_INI_QUIO")
                    .HasConversion(new DateConverter());

                b.Property(p => p.DataFim)
                    .HasColumnName("CFG_DT_FIM_QUIO")
                    .HasConversion(new DateConverter());
            });

            builder.OwnsOne(c => c.Supervisor, b =>
            {
                b.Property(p => p.DataInicio)
                    .HasColumnName("CFG_DT_INI_SUP")
                    .HasConversion(new DateConverter());

                b.Property(p => p.DataFim)
                    .HasColumnName("CFG_DT_FIM_SUP")
                    .HasConversion(new DateConverter());
            });
        }
    }
}
