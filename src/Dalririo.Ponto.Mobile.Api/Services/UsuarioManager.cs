/*
 * Implements the user service around login. It counts failed attempts and enforces lockouts
 * through each user's BloqueioSenha, issues signed JWTs on login, manages password-recovery
 * tokens, and exposes the current request's claims and roles. A user row is created the first time
 * an attempt or a recovery request names its id. AdicionarTentativaLoginAsync should run before
 * LoginAsync, so that the lock is checked and there is a count to reset.
 */
namespace Dalririo.Ponto.Mobile.Api.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Domain;
    using Domain.Exceptions;
    using Domain.Interfaces.Services;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.AspNetCore.Http;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.Extensions.Hosting;
    using Microsoft.Extensions.Logging;
    using Microsoft.IdentityModel.Tokens;
    using System.IdentityModel.Tokens.Jwt;
    using System.Security.Claims;
    using System.Text.RegularExpressions;

    internal class UsuarioManager: IUsuarioService
    {
        private readonly UsuarioDbContext _context;
        private readonly ILogger<UsuarioManager> _logger;
        private readonly HttpContext _httpContext;

        public IHostEnvironment Environment { get; }

        public UsuarioManager(UsuarioDbContext context
                            , ILogger<UsuarioManager> logger
                            , IHttpContextAccessor httpContextAccessor
                            , IWebHostEnvironment environment)
        {
            _context = context;
            _logger = logger;
            // Construction outside an HTTP request fails at once, because claims and role checks
            // read this request's user.
            _httpContext = httpContextAccessor.HttpContext ?? throw new PlatformNotSupportedException("Essa implementação usa HttpContext, execute em uma plataforma suportada.");
            Environment = environment;
        }

        /// <summary>
        /// A missing identity throws rather than returning false.
        /// </summary>
        public bool Autenticado => (_httpContext.User.Identity ?? throw new UnauthorizedException("Usuário não autenticado.")).IsAuthenticated;

        public async Task AdicionarTentativaLoginAsync(string usuarioId, CancellationToken cancellationToken = default)
        {
            var usuario = await _context.Usuarios.FindAsync(new object[] { usuarioId }, cancellationToken);

            // A new user records its first attempt with no lock check, since a fresh tracker
            // cannot be locked.
            if (usuario == null)
            {
                usuario = new Usuario(usuarioId);
                usuario.BloqueioSenha.AdicionarTentativa();
                _context.Add(usuario);
            }
            else
            {
                // A locked user throws here before the attempt is counted, so tries made during a
                // lock do not lengthen it.
                usuario.BloqueioSenha.ThrowIfBloqueado();
                usuario.BloqueioSenha.AdicionarTentativa();
                _context.Update(usuario);
            }

            await _context.SaveChangesAsync(cancellationToken);
        }

        public async Task<string> LoginAsync(string usuarioId, IEnumerable<Claim> claims, CancellationToken cancellationToken = default)
        {
            var usuario = await _context.Usuarios.FindAsync(new object[] { usuarioId }, cancellationToken);

            // With no user row no lock was ever tracked, so only a warning is logged and the token
            // is still issued.
            if (usuario == null)
            {
                _logger.LogWarning("O bloqueio de usuário não será validado. Faça a chamada de AdicionarTentativaLoginAsync antes de fazer login para validar.");
            }
            else
            {
                // A successful login clears the attempt count.
                usuario.BloqueioSenha.ResetarBloqueio();
                _context.Update(usuario);
                await _context.SaveChangesAsync(cancellationToken);
            }

            var tokenHandler = new JwtSecurityTokenHandler();
            var tokenDescriptor = new SecurityTokenDescriptor
            {
                Subject = new ClaimsIdentity(claims),

                Expires = DateTime.UtcNow.AddDays(30),

                SigningCredentials = new SigningCredentials(new SymmetricSecurityKey(ChaveAssinatura(Environment.ContentRootPath)), SecurityAlgorithms.HmacSha256Signature)
            };

            var token = tokenHandler.CreateToken(tokenDescriptor);
            return tokenHandler.WriteToken(token);
        }

        /// <summary>
        /// The key that signs the tokens, and that Program validates them with.
        /// </summary>
        internal static byte[] ChaveAssinatura(string contentRootPath)
        {
            // The first run of digits in the content root path selects a 32-byte key built by
            // Settings.CreateKey. A path with no digits falls back to Settings.JwtKey.
            var processo = Regex.Match(contentRootPath, @"[0-9]+");
            return processo.Success ? Settings.CreateKey(processo.Value, 32) : Settings.JwtKey;
        }

        public async Task<string> SolicitarRecuperacaoSenhaAsync(string usuarioId, CancellationToken cancellationToken = default)
        {
            var usuario = await _context.Usuarios.FindAsync(new object[] { usuarioId }, cancellationToken);

            if (usuario == null)
            {
                usuario = new Usuario(usuarioId);
                _context.Add(usuario);
            }

            // The recovery token is a random GUID valid for two hours of local time, and a new
            // request replaces any earlier token for the user.
            var dataExpiracao = DateTime.Now.AddHours(2);
            var token = Guid.NewGuid().ToString();
           
            usuario.RecuperacaoSenha = new RecuperacaoSenha(dataExpiracao, token);

            // Only an existing row is marked for update, because a new user is already queued for
            // insertion.
            if (_context.Entry(usuario).State != EntityState.Added)
            {
                _context.Update(usuario);
            }

            await _context.SaveChangesAsync(cancellationToken);
            return token;
        }

        public async Task<string> BuscarRecuperacaoSenhaAsync(string token, CancellationToken cancellationToken = default)
        {
            // Searches every user for this token, and the token must also not have expired against
            // the current local time.
            var usuario = await _context.Usuarios.FirstOrDefaultAsync(
                u => u.RecuperacaoSenha.Token == token && u.RecuperacaoSenha.DataExpiracaoToken >= DateTime.Now, cancellationToken);

            if (usuario == null)
            {
                throw new UnauthorizedException("Solicitação de senha não encontrada ou expirada, tente novamente.");
            }

            return usuario.Id;
        }

        public async Task RemoverRecuperacaoSenhaAsync(string usuarioId, CancellationToken cancellationToken = default)
        {
            var usuario = await _context.Usuarios.FindAsync(new object[] { usuarioId }, cancellationToken);

            // Clearing the owned record makes the token fail later lookups.
            usuario.RecuperacaoSenha = null;
            await _context.SaveChangesAsync(cancellationToken);
        }

        public IEnumerable<Claim> BuscarClaims()
        {
            if (!Autenticado)
            {
                throw new UnauthorizedException("Usuário não autenticado.");
            }
           
            return _httpContext.User.Claims;
        }

        public bool IsInRole(string role)
        {
            return _httpContext.User.IsInRole(role);
        }
    }
}
