// Stand-in for DalririoFramework.CrossCutting.MailTemplate, the maker's framework: a template file
// whose {{Name}} placeholders take the values of the options' properties.
namespace DalririoFramework.CrossCutting.MailTemplate
{
    public interface IMailTemplate
    {
        Task<string> BuildAsync(IDictionary<string, object> properties, CancellationToken cancellationToken = default);
    }

    public class FileMailTemplate : IMailTemplate
    {
        private readonly string _path;

        public FileMailTemplate(string path)
        {
            _path = path;
        }

        public async Task<string> BuildAsync(IDictionary<string, object> properties, CancellationToken cancellationToken = default)
        {
            // A relative path is taken from the application's folder, wherever it is started from.
            var template = await File.ReadAllTextAsync(Path.Combine(AppContext.BaseDirectory, _path), cancellationToken);
            foreach (var (name, value) in properties)
            {
                template = template.Replace("{{" + name + "}}", value?.ToString());
            }

            return template;
        }
    }
}

namespace DalririoFramework.CrossCutting.MailTemplate.Options
{
    public abstract class MailTemplateOptions<T> where T : IMailTemplate
    {
        public abstract string GetTemplateName();

        public IDictionary<string, object> GetProperties()
        {
            return GetType().GetProperties().ToDictionary(p => p.Name, p => p.GetValue(this));
        }
    }
}
