/*
 * Runs a native routine that integrates time marks. Under a process-wide lock, it points the DLL
 * search path at the configured install folder, builds pipe-separated argument strings from the
 * integration and database options, calls the export, and then resets the search path. Failures in
 * the native phase are logged and returned as false. The work runs synchronously and comes back as
 * an already completed task.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading.Tasks;
using Dalririo.Ponto.Mobile.Domain.Interfaces.Services;
using Dalririo.Ponto.Mobile.Options;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.IO;

namespace Dalririo.Ponto.Mobile.Domain.Services
{
    /// <summary>
    /// Serviço de integração.
    /// </summary>
    internal sealed class IntegracaoService : IIntegracaoService
    {
        private class NativeMethods
        {
            [DllImport("kernel32", SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern bool SetDllDirectory(string lpPathName);

            /// <summary>
            /// Each string is marshalled as an ANSI C string to the export named APOINREP. The
            /// export is resolved through the directory set by SetDllDirectory.
            /// </summary>
            [DllImport("APOINREP", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Ansi, SetLastError = true, EntryPoint = "APOINREP")]
            [SecurityCritical()]
            [HandleProcessCorruptedStateExceptions]
            public static extern void IntegracaoMarcacoes([MarshalAs(UnmanagedType.LPStr)] string path, [MarshalAs(UnmanagedType.LPStr)] string log, [MarshalAs(UnmanagedType.LPStr)] string logPath);
        }

        private readonly ILogger<IntegracaoService> _logger;
        private readonly IntegracaoOptions _integracaoOptions;
        private readonly BancoDadosOptions _bancoDadosOptions;
        /// <summary>
        /// Shared by every instance: the service is transient, and SetDllDirectory changes the whole
        /// process.
        /// </summary>
        private static readonly object _lockObj = new();
        
        public IntegracaoService(ILogger<IntegracaoService> logger, IOptionsSnapshot<IntegracaoOptions> integracaoOptions, IOptionsSnapshot<BancoDadosOptions> bancoDadosOptions)
        {
            _logger = logger;
            _integracaoOptions = integracaoOptions.Value;
            _bancoDadosOptions = bancoDadosOptions.Value;
        }

        /// <summary>
        /// Realiza a integração das marcações pela DLL.
        /// </summary>
        /// <returns>Task com o booleano indicando se processado com sucesso ou não.</returns>
        public Task<bool> IntegrarMarcacoes()
        {
            _logger.LogInformation("Integrando marcações");
            
            lock (_lockObj)
            {
                // These checks run before the try block. An unset path or credential therefore
                // reaches the caller as an exception instead of a false result, and the DLL
                // directory is left untouched.
                string path = _integracaoOptions.LocalInstalacao ?? throw new InvalidOperationException("Integração não configurada");
                string logPath = _integracaoOptions.LocalGravacaoLog ?? throw new InvalidOperationException("Integração não configurada");
                string odbcString = _bancoDadosOptions.Odbc ?? throw new InvalidOperationException("ODBC não configurado");
                string usuario = _bancoDadosOptions.Usuario ?? throw new InvalidOperationException("Usuário não configurado");
                string senha = _bancoDadosOptions.Senha ?? throw new InvalidOperationException("Senha não configurada");

                // The path is both the DLL directory and the first argument, so a trailing
                // backslash is added: C:\Integrador becomes C:\Integrador\.
                if (!path.EndsWith("\\"))
                {
                    path += @"\";
                }

                try
                {
                    NativeMethods.SetDllDirectory(path);

                    _logger.LogInformation("Buscando DLL em " + path);

                    var gravaLog = _integracaoOptions.GravarLog;

                    if (gravaLog)
                    {
                        // The log folder is created only when logging is on. A creation error
                        // lands in the catch and yields false.
                        if (!Directory.Exists(logPath))
                        {
                            Directory.CreateDirectory(logPath);
                        }
                        
                        if (!logPath.EndsWith("\\"))
                        {
                            logPath += @"\";
                        }
                        
                        // The file name carries the local date as yyyyMMdd, so each day gets its
                        // own file.
                        logPath += $"COLETA_QUIOSQUE{DateTime.Now:yyyyMMdd}.LOG |" ;

                        _logger.LogInformation("Gravando log em " + logPath);
                    }
                    
                    var porta = 0;
                    string parametros;
                    // If Odbc parses as an integer, only the path and that number are sent, as in
                    // C:\Integrador\|5432|. Otherwise the ODBC name and usuario.senha are
                    // appended, as in C:\Integrador\|000000|PONTO|usr.pwd.
                    if (int.TryParse(odbcString, out porta))
                    {
                        parametros = $"{path}|{porta}|";
                    }
                    else
                    {
                        parametros = path + "|000000|" + odbcString + "|" + usuario + "." + senha;
                    }

                    // The log flag is sent as 1| or 0|. The log path gets " |" appended whether or
                    // not logging is on.
                    NativeMethods.IntegracaoMarcacoes(parametros, $"{(gravaLog ? "1" : "0")}|", logPath + " |");
                }
                catch (Exception exception)
                {
                    _logger.LogError(exception, "Erro ao integrar marcações");
                    return Task.FromResult(false);
                }
                finally
                {
                    _logger.LogInformation("Revertendo caminho de DLL");
                    // Passing null restores the default DLL search order. Because this runs in
                    // finally, it happens after failures too.
                    NativeMethods.SetDllDirectory(null);
                }
                
                _logger.LogInformation("Fim da integração");
                return Task.FromResult(true);
            }
        }
    }
}
