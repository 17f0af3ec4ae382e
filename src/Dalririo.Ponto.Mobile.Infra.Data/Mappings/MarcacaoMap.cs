/*
 * Maps Marcacao onto table APO216, whose column names differ from the property names. The employee
 * link is held in three shadow long properties. They form the first part of a seven-part primary
 * key and also serve as the foreign key to Funcionario. Several columns pass through value
 * converters.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class MarcacaoMap : IEntityTypeConfiguration<Marcacao>
    {
        public void Configure(EntityTypeBuilder<Marcacao> builder)
        {
            builder.ToTable("APO216");

            // Joining the names gives FuncionarioEmpresaId, FuncionarioEstabelecimentoId and
            // FuncionarioMatricula. These are shadow properties that exist only in the EF model,
            // so the same strings must be reused in HasKey and HasForeignKey.
            var codigoEmpresa = nameof(Funcionario) + nameof(Funcionario.Empresa) + nameof(Domain.Entities.Empresa.Id);
            var codigoEstabelecimento = nameof(Funcionario) + nameof(Funcionario.EstabelecimentoId);
            var matricula = nameof(Funcionario) + nameof(Funcionario.Matricula);

            builder.Property<long>(codigoEmpresa).HasColumnName("MCO_COD_EMP");
            builder.Property<long>(codigoEstabelecimento).HasColumnName("MCO_COD_EST");
            builder.Property<long>(matricula).HasColumnName("MCO_COD_FUN");
            // The generic argument is the store type, so DateConverter turns Data into a decimal
            // column value.
            builder.Property(m => m.Data).HasColumnName("MCO_DT_BAT").HasConversion<decimal>(new DateConverter());
            builder.Property(m => m.Hora).HasColumnName("MCO_HOR_BAT").HasConversion(new TimeConverter());
            builder.Property(m => m.FuncaoRelogio).HasColumnName("MCO_FUN_REL");
            builder.Property(m => m.SequenciaMovimento).HasColumnName("MCO_SEQ_MTO").HasConversion<decimal>(new LongConverter());
            
            // A row is identified by employee, Data, Hora, FuncaoRelogio and SequenciaMovimento.
            // The shadow properties are declared above, so they already exist as long here.
            builder.HasKey(codigoEmpresa, 
                codigoEstabelecimento, 
                matricula, 
                nameof(Marcacao.Data), 
                nameof(Marcacao.Hora), 
                nameof(Marcacao.FuncaoRelogio),
                nameof(Marcacao.SequenciaMovimento));

            builder.HasOne(m => m.Funcionario).WithMany().HasForeignKey(codigoEmpresa, codigoEstabelecimento, matricula);
                      
            builder.Property(m => m.OrigemBatida).HasColumnName("MCO_ORI_BAT");
            builder.Property(m => m.Coletada).HasColumnName("MCO_JA_COL").HasConversion<char>(new BoolToCharConverter());
            builder.Property(m => m.Alocada).HasColumnName("MCO_BAT_ALOC").HasConversion<int>(new BoolToIntConverter());
            builder.Property(m => m.OrigemMovimento).HasColumnName("MCO_ORI_MTO");
            builder.Property(m => m.TipoMovimento).HasColumnName("MCO_TPO_MTO");
            builder.Property(m => m.Geolocalizacao).HasColumnName("MCO_GEO_LOC");
            builder.Property(m => m.Gmt).HasColumnName("MCO_GMT");
            builder.Property(m => m.Cracha).HasColumnName("MCO_COD_CRA");
            builder.Property(m => m.NumeroFabricacaoRelogio).HasColumnName("MCO_NUM_FAB_REP");
            builder.Property(m => m.Nsr).HasColumnName("MCO_NUM_NSR");
        }
    }
}
