/*
 * Maps Licenca onto table APO902 as a keyless entity type, exposing three columns.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class LicencaMap : IEntityTypeConfiguration<Licenca>
    {
        public void Configure(EntityTypeBuilder<Licenca> builder)
        {
            builder.ToTable("APO902");

            // Keyless entities are never change-tracked by EF Core. This type can be queried, but
            // it cannot be inserted, updated or deleted through the context.
            builder.HasNoKey();

            builder.Property(l => l.LicenciadoPara)
                .HasColumnName("PER_NOME_EMP");

            builder.Property(l => l.NumeroSerie)
                .HasColumnName("PER_NUM_SER");

            builder.Property(l => l.NumeroInscricao)
                .HasColumnName("PER_CNPJ")
                .HasConversion(new LongConverter());
        }
    }
}
