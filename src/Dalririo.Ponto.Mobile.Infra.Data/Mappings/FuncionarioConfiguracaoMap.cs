/*
 * Maps FuncionarioConfiguracao onto table APO201, with no key property on the entity. Its key is
 * three shadow properties that are also the foreign key to Funcionario. That makes each
 * configuration row hang on exactly one employee, and at most one row can exist per employee.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class FuncionarioConfiguracaoMap : IEntityTypeConfiguration<FuncionarioConfiguracao>
    {
        public void Configure(EntityTypeBuilder<FuncionarioConfiguracao> builder)
        {
            builder.ToTable("APO201");

            // The names are built by joining nameof results, so this one is
            // "FuncionarioEmpresaId". The same strings must be reused in HasKey and HasForeignKey
            // below, or EF Core would treat them as separate properties.
            var empresaId = nameof(FuncionarioConfiguracao.Funcionario) + nameof(Funcionario.Empresa) + nameof(Domain.Entities.Empresa.Id);
            var estabelecimentoId = nameof(FuncionarioConfiguracao.Funcionario) + nameof(Funcionario.EstabelecimentoId);
            var matricula = nameof(FuncionarioConfiguracao.Funcionario) + nameof(Funcionario.Matricula);

            builder.Property<long>(empresaId)
                .HasColumnName("DFU_COD_EMP");

            builder.Property<long>(estabelecimentoId)
                .HasColumnName("DFU_COD_EST");

            builder.Property<long>(matricula)
                .HasColumnName("DFU_COD_FUN");

            // The primary key and the foreign key are the same three columns. A second row for the
            // same employee would therefore break key uniqueness even though the relationship is
            // declared WithMany.
            builder.HasKey(
                empresaId,
                estabelecimentoId,
                matricula);

            // The order company, establishment, registration must match Funcionario's key order in
            // FuncionarioMap, because EF Core pairs foreign key parts with principal key parts by
            // position.
            builder.HasOne(m => m.Funcionario)
                .WithMany()
                .HasForeignKey(empresaId, estabelecimentoId, matricula);

            builder.Property(f => f.UtilizaColetorVirtualWeb)
                .HasColumnName("DFU_UTI_CVT_WEB");

            builder.Property(f => f.UtilizaAplicativo)
                .HasColumnName("DFU_UTI_APP");
        }
    }
}
