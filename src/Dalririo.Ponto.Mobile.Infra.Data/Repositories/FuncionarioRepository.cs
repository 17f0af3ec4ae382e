/*
 * Data access for Funcionario over the injected context: lookups by CPF, by either email, or by
 * company, establishment and employee number, plus the profile projection. The key lookup goes
 * through the private DoFuncionario, which reads the company as the shadow property EmpresaId.
 * Tracked results can be changed and passed to Atualizar. Nothing is saved here; saving is left to
 * a commit such as UnitOfWork.CommitAsync.
 */
using Dalririo.Ponto.Mobile.Domain.DTO;
using Dalririo.Ponto.Mobile.Domain.Entities;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Repositories;
using Dalririo.Ponto.Mobile.Infra.Data.Context;
using Microsoft.EntityFrameworkCore;

namespace Dalririo.Ponto.Mobile.Infra.Data.Repositories
{
    public class FuncionarioRepository : IFuncionarioRepository
    {
        private readonly DalririoPontoMobileContext _context;

        public FuncionarioRepository(DalririoPontoMobileContext context)
        {
            _context = context;
        }

        public Task<Funcionario> BuscarPorCpfAsync(long cpf, CancellationToken cancellationToken = default)
        {
            // Empresa is loaded with the employee; the result is null when no CPF matches.
            return _context.Set<Funcionario>()
                .Include(f => f.Empresa)
                .FirstOrDefaultAsync(f => f.Cpf.Numero == cpf, cancellationToken);
        }

        public Task<Funcionario> BuscarPorEmailAsync(string email, CancellationToken cancellationToken = default)
        {
            // Either email field can match; with several matches the first row the database
            // returns is taken, in no set order.
            return _context.Set<Funcionario>()
                .FirstOrDefaultAsync(f => f.Contato.Email1 == email || f.Contato.Email2 == email, cancellationToken);
        }

        public void Atualizar(Funcionario funcionario)
        {
            // Every property is marked modified, so the whole row is written even if one value
            // changed; a detached entity is attached by this.
            _context.Entry(funcionario).State = EntityState.Modified;
        }

        public Task<Funcionario> BuscarAsync(long empresaId, long estabelecimentoId, long funcionarioId, CancellationToken cancellationToken)
        {
            return DoFuncionario(empresaId, estabelecimentoId, funcionarioId).FirstOrDefaultAsync(cancellationToken);
        }

        public async Task<PerfilViewModel> BuscarPerfilAsync(long empresaId, long estabelecimentoId, long funcionarioId, CancellationToken cancellationToken)
        {
            // FirstAsync throws when no employee matches, unlike BuscarAsync, which gives null.
            var funcionario = await DoFuncionario(empresaId, estabelecimentoId, funcionarioId)
                .Include(f => f.Departamento)
                .Include(f => f.Funcao)
                .AsNoTracking()
                .FirstAsync(cancellationToken);

            // The null-conditional calls let a profile be built when a related entity or value
            // object is missing; those fields are then null.
            return new PerfilViewModel(
                nome: funcionario.Nome,
                departamento: funcionario.Departamento?.Descricao,
                funcao: funcionario.Funcao?.Descricao,
                dataAdmissao: funcionario.DataAdmissao,
                pis: funcionario.Pis?.ToString(),
                email: funcionario.Contato?.ToString(),
                cpf: funcionario.Cpf?.ToString(),
                dataNascimento: funcionario.DataNascimento,
                matricula: funcionario.Matricula);
        }

        private IQueryable<Funcionario> DoFuncionario(long empresaId, long estabelecimentoId, long funcionarioId)
        {
            // EmpresaId has no CLR member, so EF.Property names it; the employee id is compared
            // with Matricula.
            return _context.Set<Funcionario>().Where(f => EF.Property<long>(f, "EmpresaId") == empresaId
                                                          && f.EstabelecimentoId == estabelecimentoId
                                                          && f.Matricula == funcionarioId);
        }
    }
}
