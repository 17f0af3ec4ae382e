/*
 * Maps Funcionario onto table FOL201. It uses a three-part key made of a company shadow property,
 * EstabelecimentoId and Matricula. Cpf, Pis and Contato are stored as owned types in the same row.
 * Links to Empresa, Funcao and three kinds of Local (Departamento, Secao, Setor) are expressed
 * through foreign-key columns. The single company column FUN_COD_EMP is shared by the Empresa link
 * and by all three Local links, each of which pairs it with its own code column.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Infra.Data.ValueConverters;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class FuncionarioMap : IEntityTypeConfiguration<Funcionario>
    {
        public void Configure(EntityTypeBuilder<Funcionario> builder)
        {
            builder.ToTable("FOL201");

            // nameof yields "Id" here, so the shadow property is named "EmpresaId". The same name
            // is passed to each helper below, so that one column feeds every company-scoped
            // foreign key.
            var empresaId = nameof(Funcionario.Empresa) + nameof(Domain.Entities.Empresa.Id);

            builder.Property<long>(empresaId)
                .HasColumnName("FUN_COD_EMP")
                .HasConversion(new LongConverter());

            builder.HasKey(empresaId, nameof(Funcionario.EstabelecimentoId), nameof(Funcionario.Matricula));

            builder.Property(f => f.EstabelecimentoId)
                .HasColumnName("FUN_COD_EST")
                .HasConversion(new LongConverter());

            builder.Property(f => f.Matricula)
                .HasColumnName("FUN_COD_FUN")
                .HasConversion(new LongConverter());

            builder.Property(f => f.Nome)
                .HasColumnName("FUN_NOME_FUN");

            builder.Property(f => f.DataNascimento)
                .HasColumnName("FUN_DT_NAS")
                .HasConversion(new DateConverter());

            builder.Property(f => f.Usuario)
                .HasColumnName("FUN_USU_WEB");

            builder.Property(f => f.Senha)
                .HasColumnName("FUN_SEN_WEB");

            // OwnsOne keeps these values in FOL201 itself, with no table of their own. Only the
            // mapped Numero column is read or written for each owned value.
            builder.OwnsOne(
                f => f.Cpf,
                b =>
                {
                    b.Property(p => p.Numero)
                        .HasColumnName("FUN_NUM_CPF")
                        .HasConversion(new LongConverter());
                });

            builder.OwnsOne(
                f => f.Pis,
                b =>
                {
                    b.Property(p => p.Numero)
                        .HasColumnName("FUN_NUM_PIS")
                        .HasConversion(new LongConverter());
                });

            builder.Property(f => f.DataAdmissao)
                .HasColumnName("FUN_DT_ADM")
                .HasConversion(new DateConverter());

            builder.Property(f => f.DataDemissao)
                .HasColumnName("FUN_DT_DEM")
                .HasConversion(new DateConverter());

            builder.OwnsOne(
                f => f.Contato,
                b =>
                {
                    b.Property(c => c.Email1)
                        .HasColumnName("FUN_EMAIL_1");

                    b.Property(c => c.Email2)
                        .HasColumnName("FUN_EMAIL_2");
                });

            // The Empresa foreign key is the first part of the entity's own key, so a Funcionario
            // cannot exist without a company value.
            builder.HasOne(f => f.Empresa)
                .WithMany()
                .HasForeignKey(empresaId);
            // These must run after the company shadow property exists, because each helper reuses
            // empresaId as the first part of its foreign key.
            MapDepartamento(builder, empresaId);
            MapSecao(builder, empresaId);
            MapSetor(builder, empresaId);

            // The result is "FuncaoCodigo" and "FuncaoSequencia". They are passed to HasForeignKey
            // in the same order as FuncaoMap's key.
            var funcaoCodigo = nameof(Funcionario.Funcao) + nameof(Funcao.Codigo);
            var funcaoSequencia = nameof(Funcionario.Funcao) + nameof(Funcao.Sequencia);

            builder.Property<long>(funcaoCodigo)
                .HasColumnName("FUN_COD_CBO")
                .HasConversion(new LongConverter());

            builder.Property<int>(funcaoSequencia)
                .HasColumnName("FUN_SEQ_CBO")
                .HasConversion(new IntConverter());

            builder.HasOne(f => f.Funcao)
                .WithMany()
                .HasForeignKey(funcaoCodigo, funcaoSequencia);
        }

        /// <summary>
        /// Adds the FUN_COD_DEP column and links it to Departamento through the company and
        /// department code. For example, company 1 with code 10 matches the Local row whose
        /// EmpresaId is 1 and Codigo is 10.
        /// </summary>
        private static void MapDepartamento(EntityTypeBuilder<Funcionario> builder, string empresaId)
        {
            const string departamentoCodigo = nameof(Funcionario.Departamento) + nameof(Departamento.Codigo);

            builder.Property<long>(departamentoCodigo)
                .HasColumnName("FUN_COD_DEP")
                .HasConversion(new LongConverter());

            // HasPrincipalKey points at the (EmpresaId, Codigo) alternate key that LocalMap
            // declares. Local's primary key also contains the discriminator, which Funcionario
            // does not store. IsRequired(false) marks the link as optional.
            builder.HasOne(f => f.Departamento)
                .WithMany()
                .HasForeignKey(empresaId, departamentoCodigo)
                .HasPrincipalKey(nameof(Departamento.EmpresaId), nameof(Departamento.Codigo))
                .IsRequired(false);
        }

        /// <summary>
        /// Same pattern as MapDepartamento, but for Secao through column FUN_COD_SEC. It targets
        /// the same (EmpresaId, Codigo) alternate key on Local.
        /// </summary>
        private static void MapSecao(EntityTypeBuilder<Funcionario> builder, string empresaId)
        {
            const string secaoCodigo = nameof(Funcionario.Secao) + nameof(Secao.Codigo);

            builder.Property<long>(secaoCodigo)
                .HasColumnName("FUN_COD_SEC")
                .HasConversion(new LongConverter());

            builder.HasOne(f => f.Secao)
                .WithMany()
                .HasForeignKey(empresaId, secaoCodigo)
                .HasPrincipalKey(nameof(Secao.EmpresaId), nameof(Secao.Codigo))
                .IsRequired(false);
        }

        /// <summary>
        /// Same pattern again for Setor through FUN_COD_SET. All three helpers share the company
        /// column.
        /// </summary>
        private static void MapSetor(EntityTypeBuilder<Funcionario> builder, string empresaId)
        {
            const string setorCodigo = nameof(Funcionario.Setor) + nameof(Setor.Codigo);

            builder.Property<long>(setorCodigo)
                .HasColumnName("FUN_COD_SET")
                .HasConversion(new LongConverter());

            builder.HasOne(f => f.Setor)
                .WithMany()
                .HasForeignKey(empresaId, setorCodigo)
                .HasPrincipalKey(nameof(Setor.EmpresaId), nameof(Setor.Codigo))
                .IsRequired(false);
        }
    }
}
