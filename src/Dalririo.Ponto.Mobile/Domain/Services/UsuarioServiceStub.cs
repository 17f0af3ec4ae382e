/*
 * Implements IUsuarioService with a constructor that always throws, so creating an instance fails
 * at once with a message telling the caller to call AddUsuarioService in Startup. Its other
 * members throw NotImplementedException, but they cannot be reached through this constructor.
 */
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using System;
using System.Collections.Generic;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;

namespace Dalririo.Ponto.Mobile.Domain.Services
{
    internal class UsuarioServiceStub : IUsuarioService
    {
        /// <summary>
        /// Throwing at construction means that, when this type is the registered implementation,
        /// the failure appears as soon as a dependent handler such as AdminHandler is resolved, not
        /// on first use.
        /// </summary>
        public UsuarioServiceStub()
        {
            throw new NotImplementedException("IUsuarioService não configurado, chame AddUsuarioService no Startup para configurar");
        }

        /// <summary>
        /// These members throw without a message; the constructor carries the only explanatory
        /// text.
        /// </summary>
        public bool Autenticado => throw new NotImplementedException();

        public Task AdicionarTentativaLoginAsync(string usuario, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public Task<string> LoginAsync(string usuario, IEnumerable<Claim> claims, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public Task<string> SolicitarRecuperacaoSenhaAsync(string usuario, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public Task<string> BuscarRecuperacaoSenhaAsync(string token, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public Task RemoverRecuperacaoSenhaAsync(string usuario, CancellationToken cancellationToken = default)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<Claim> BuscarClaims()
        {
            throw new NotImplementedException();
        }
    }
}
