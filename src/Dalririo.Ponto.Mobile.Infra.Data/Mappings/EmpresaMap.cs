/*
 * Maps the Empresa entity onto table EMP001 for Entity Framework Core, keyed by CGE_COD_EMPR
 * through LongConverter. The address, including a nested postal code, and the registration number
 * are owned values flattened into columns of the same table. A one-to-one link ties each company
 * to its ConfiguracaoEmpresa row.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class EmpresaMap : IEntityTypeConfiguration<Empresa>
    {
        public void Configure(EntityTypeBuilder<Empresa> builder)
        {
            builder.ToTable("EMP001");

            builder.HasKey(e => e.Id);

            builder.Property(e => e.Id)
                .HasColumnName("CGE_COD_EMPR")
                .HasConversion(new LongConverter());

            builder.OwnsOne(e => e.Endereco, b =>
            {
                b.Property(e => e.Rua).HasColumnName("CGE_END");
                b.Property(e => e.Numero).HasColumnName("CGE_NUM_END").HasConversion(new IntConverter());
                b.Property(e => e.Bairro).HasColumnName("CGE_BAI");
                // Cep is owned inside Endereco and is also flattened into EMP001, its two integer
                // parts stored in separate columns CGE_CEP and CGE_CCEP.
                b.OwnsOne(e => e.Cep, e =>
                {
                    e.Property(c => c.PrimeiroCodigo).HasColumnName("CGE_CEP").HasConversion(new IntConverter());
                    e.Property(c => c.SegundoCodigo).HasColumnName("CGE_CCEP").HasConversion(new IntConverter());

                });
                b.Property(e => e.Cidade).HasColumnName("CGE_CID");
                b.Property(e => e.Estado).HasColumnName("CGE_EST");
            });

            // The registration is stored as a type code in CGE_TIPO_INSCR plus a long number in
            // CGE_NUM_INSCR.
            builder.OwnsOne(e => e.NumeroInscricao, b =>
            {
                b.Property(n => n.TipoInscricao).HasColumnName("CGE_TIPO_INSCR").HasConversion(new IntConverter());
                b.Property(n => n.Numero).HasColumnName("CGE_NUM_INSCR").HasConversion(new LongConverter());
            });

            // The foreign key is named by string, so it must match the EmpresaId property that
            // ConfiguracaoEmpresaMap also uses as that entity's key; renaming the property means
            // updating this string too.
            builder.HasOne(e => e.ConfiguracaoEmpresa)
                .WithOne(c => c.Empresa)
                .HasForeignKey<ConfiguracaoEmpresa>("EmpresaId");
        }
    }
}
