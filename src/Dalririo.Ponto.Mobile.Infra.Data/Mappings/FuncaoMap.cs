/*
 * Maps the Funcao entity onto table FOL007 with Entity Framework Core, using the pair Codigo and
 * Sequencia as its key. Each numeric column goes through the project's LongConverter or
 * IntConverter, so the column types need not match the entity's property types directly.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class FuncaoMap : IEntityTypeConfiguration<Funcao>
    {
        public void Configure(EntityTypeBuilder<Funcao> builder)
        {
            builder.ToTable("FOL007");

            // The key is composite, so any foreign key to Funcao needs both parts in this order,
            // Codigo then Sequencia. FuncionarioMap follows this with its two shadow columns.
            builder.HasKey(f =>
                new
                {
                    f.Codigo,
                    f.Sequencia
                });

            builder.Property(f => f.Codigo)
                .HasColumnName("CBO_COD_CBO")
                .HasConversion(new LongConverter());

            builder.Property(f => f.Sequencia)
                .HasColumnName("CBO_SEQ_CBO")
                .HasConversion(new IntConverter());

            builder.Property(f => f.CodigoCbo2000)
                .HasColumnName("CBO_COD_CBO_2000")
                .HasConversion(new LongConverter());

            builder.Property(f => f.SequenciaCbo2000)
                .HasColumnName("CBO_SEQ_CBO_2000")
                .HasConversion(new IntConverter());

            builder.Property(f => f.Descricao)
                .HasColumnName("CBO_DES_CBO");
        }
    }
}
