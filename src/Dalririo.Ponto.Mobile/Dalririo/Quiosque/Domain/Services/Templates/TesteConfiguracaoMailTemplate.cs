/*
 * Pairs the configuration-test mail template with options that carry only a subject.
 * GetTemplateName returns the shared constant that ties them together.
 */
using DalririoFramework.CrossCutting.MailTemplate;
using DalririoFramework.CrossCutting.MailTemplate.Options;
using Dalririo.Ponto.Mobile.Options;
using Microsoft.Extensions.Options;

namespace Dalririo.Quiosque.Domain.Services.Templates
{
    public class TesteConfiguracaoMailTemplate : FileMailTemplate, IMailTemplate
    {
        public const string TesteConfiguracaoEmail = "TesteConfiguracaoEmail";
        
        /// <summary>
        /// Takes the EmailTesteConfiguracao setting, whose getter throws InvalidOperationException
        /// when it was never set.
        /// </summary>
        public TesteConfiguracaoMailTemplate(IOptionsSnapshot<TemplateEmailOptions> options) : base(options.Value.EmailTesteConfiguracao)
        {
        }
    }

    internal class TesteConfiguracaoMailTemplateOptions : MailTemplateOptions<TesteConfiguracaoMailTemplate>
    {
        public TesteConfiguracaoMailTemplateOptions(string assunto)
        {
            Assunto = assunto;
        }

        public string Assunto { get; }

        public override string GetTemplateName()
        {
            return TesteConfiguracaoMailTemplate.TesteConfiguracaoEmail;
        }
    }
}
