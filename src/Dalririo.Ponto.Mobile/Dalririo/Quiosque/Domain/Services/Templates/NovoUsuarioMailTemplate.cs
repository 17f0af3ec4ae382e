/*
 * Pairs the new-user mail template with its options. They are linked by the NovoUsuario constant
 * that GetTemplateName returns, so renaming one side without the other breaks the link.
 */
using DalririoFramework.CrossCutting.MailTemplate;
using DalririoFramework.CrossCutting.MailTemplate.Options;
using Dalririo.Ponto.Mobile.Options;
using Microsoft.Extensions.Options;

namespace Dalririo.Quiosque.Domain.Services.Templates
{
    public class NovoUsuarioMailTemplate : FileMailTemplate, IMailTemplate
    {
        public const string NovoUsuario = "NovoUsuario";
        
        /// <summary>
        /// The NovoUsuario setting is read when the template is created. An unset value makes the
        /// getter throw InvalidOperationException.
        /// </summary>
        public NovoUsuarioMailTemplate(IOptionsSnapshot<TemplateEmailOptions> options) : base(options.Value.NovoUsuario)
        {
        }
    }

    internal class NovoUsuarioMailTemplateOptions : MailTemplateOptions<NovoUsuarioMailTemplate>
    {
        public NovoUsuarioMailTemplateOptions(string assunto, string usuario, string link)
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
            return NovoUsuarioMailTemplate.NovoUsuario;
        }
    }
}
