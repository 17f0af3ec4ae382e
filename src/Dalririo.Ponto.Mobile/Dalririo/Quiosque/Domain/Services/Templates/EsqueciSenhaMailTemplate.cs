/*
 * Defines the forgot-password mail template and its option set. The options class names its
 * template through the shared EsqueciSenha constant, so both sides must keep using the same
 * constant.
 */
using DalririoFramework.CrossCutting.MailTemplate;
using DalririoFramework.CrossCutting.MailTemplate.Options;
using Dalririo.Ponto.Mobile.Options;
using Microsoft.Extensions.Options;

namespace Dalririo.Quiosque.Domain.Services.Templates
{
    public class EsqueciSenhaMailTemplate : FileMailTemplate, IMailTemplate
    {
        public const string EsqueciSenha = "EsqueciSenha";
        
        /// <summary>
        /// The EsqueciSenha setting is read each time a template is built. If it was never set, its
        /// getter throws InvalidOperationException and construction fails.
        /// </summary>
        public EsqueciSenhaMailTemplate(IOptionsSnapshot<TemplateEmailOptions> options) : base(options.Value.EsqueciSenha)
        {
        }
    }

    internal class EsqueciSenhaMailTemplateOptions : MailTemplateOptions<EsqueciSenhaMailTemplate>
    {
        public EsqueciSenhaMailTemplateOptions(string assunto, string usuario, string link)
        {
            Assunto = assunto;
            Usuario = usuario;
            Link = link;
        }
        
        public string Assunto { get; }
        
        public string Usuario { get; }
        
        public string Link { get; }

        public override string GetTemplateName()
        {
            return EsqueciSenhaMailTemplate.EsqueciSenha;
        }
    }
}
