/*
 * Maps VersaoPonto onto table APO900 as a keyless type, so EF can query its rows but never tracks
 * or saves them. DataVersao is stored as a decimal through DateConverter.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class VersaoPontoMap : IEntityTypeConfiguration<VersaoPonto>
    {
        public void Configure(EntityTypeBuilder<VersaoPonto> builder)
        {
            builder.ToTable("APO900");
            builder.HasNoKey();
            builder.Property(l => l.NumeroVersao).HasColumnName("VER_NUM_VERSAO");
            builder.Property(l => l.DataVersao).HasColumnName("VER_DT_VERSAO").HasConversion<decimal>(new DateConverter());
        }
    }
}
