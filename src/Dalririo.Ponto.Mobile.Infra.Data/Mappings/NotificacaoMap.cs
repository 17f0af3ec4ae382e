/*
 * Maps Notificacao onto table NOTIFICACAO with a single Id key. Each notification links to one
 * Funcionario through three shadow long properties that are named after the navigation and mapped
 * to the fun-prefixed columns.
 */
using Dalririo.Ponto.Mobile.Domain.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Dalririo.Ponto.Mobile.Infra.Data.Mappings
{
    public class NotificacaoMap : IEntityTypeConfiguration<Notificacao>
    {
        public void Configure(EntityTypeBuilder<Notificacao> builder)
        {
            builder.ToTable("NOTIFICACAO");
            builder.HasKey(n => n.Id);

            var codigoEmpresa = nameof(Funcionario) + nameof(Funcionario.Empresa) + nameof(Domain.Entities.Empresa.Id);
            var codigoEstabelecimento = nameof(Funcionario) + nameof(Funcionario.EstabelecimentoId);
            var matricula = nameof(Funcionario) + nameof(Funcionario.Matricula);

            builder.Property(n => n.Id).HasColumnName("ntfId");
            // HasForeignKey gets the shadow names before their Property<long> calls, so EF creates
            // those properties from the names and the next three lines then set their type and
            // columns. WithMany() gives Funcionario no notifications collection.
            builder.HasOne(n => n.Funcionario).WithMany().HasForeignKey(codigoEmpresa, codigoEstabelecimento, matricula);
            builder.Property<long>(codigoEmpresa).HasColumnName("funCodigoEmpresa");
            builder.Property<long>(codigoEstabelecimento).HasColumnName("funCodigoEstabelecimento");
            builder.Property<long>(matricula).HasColumnName("funCodigoFuncionario");
            builder.Property(n => n.Titulo).HasColumnName("ntfTitulo");
            builder.Property(n => n.Descricao).HasColumnName("ntfDescricao");
            builder.Property(n => n.DataHoraCadastro).HasColumnName("ntfDataHoraNotificacao");
            builder.Property(n => n.DataHoraLeitura).HasColumnName("ntfDataHoraNotificacaoLida");
            builder.Property(n => n.Status).HasColumnName("Status");            
        }
    }
}
