/*
 * Maps the Local hierarchy onto the single table FOL105. A char discriminator picks Departamento,
 * Secao or Setor for each row. The key includes the discriminator, and an alternate key on company
 * and code lets FuncionarioMap reference rows without knowing their type.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class LocalMap : IEntityTypeConfiguration<Local>
    {
        public void Configure(EntityTypeBuilder<Local> builder)
        {
            builder.ToTable("FOL105");

            var tipo = "Tipo";

            // Row types are chosen by the discriminator: 'D' gives Departamento, 'E' gives Secao
            // and 'S' gives Setor. IsComplete(false) lets rows with other values exist; EF Core
            // filters them out when it queries.
            builder
                .HasDiscriminator<char>(tipo)
                .HasValue<Departamento>('D')
                .HasValue<Secao>('E')
                .HasValue<Setor>('S')
                .IsComplete(false);

            builder.Property(l => l.EmpresaId)
                .HasColumnName("LOC_COD_EMP")
                .HasConversion(new LongConverter());

            builder.Property(tipo)
                .HasColumnName("LOC_TPO_LOC");

            builder.Property(l => l.Codigo)
                .HasColumnName("LOC_COD_LOC")
                .HasConversion(new LongConverter());

            builder.HasKey(nameof(Local.EmpresaId), tipo, nameof(Local.Codigo));

            // Declaring (EmpresaId, Codigo) as an alternate key requires a code to be unique
            // within a company across all three types, not just within one type.
            builder.HasAlternateKey(l => new { l.EmpresaId, l.Codigo });

            builder.Property(l => l.Descricao)
                .HasColumnName("LOC_DES_LOC");
        }
    }
}
