/*
 * Maps InformacaoAdicionalEmpresa onto table EMP002 as a one-to-one extension of Empresa. The
 * single column CPE_COD_EMPR is both the primary key and the foreign key.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class InformacaoAdicionalEmpresaMap : IEntityTypeConfiguration<InformacaoAdicionalEmpresa>
    {
        public void Configure(EntityTypeBuilder<InformacaoAdicionalEmpresa> builder)
        {
            builder.ToTable("EMP002");

            const string empresaId = nameof(InformacaoAdicionalEmpresa.EmpresaId);

            builder.Property<long>(empresaId)
                .HasColumnName("CPE_COD_EMPR");

            // Using the foreign key as the primary key allows at most one row per company.
            // HasForeignKey names this side as the dependent.
            builder.HasKey(empresaId);

            builder.Property(i => i.RazaoSocial)
                .HasColumnName("CPE_RAZ_SOC");

            builder.HasOne(i => i.Empresa)
                .WithOne(e => e.InformacaoAdicional)
                .HasForeignKey<InformacaoAdicionalEmpresa>(empresaId);
        }
    }
}
