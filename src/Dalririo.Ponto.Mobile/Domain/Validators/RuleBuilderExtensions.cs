using FluentValidation;
using Dalririo.Ponto.Mobile.Domain.Resources;

namespace Dalririo.Ponto.Mobile.Domain.Validators
{
    /// <summary>
    /// Classe de extensões para o <see cref="IRuleBuilder{T,TProperty}"/> com adição de métodos que definem as validações para cada propriedade.
    /// </summary>
    public static class RuleBuilderExtensions
    {
        /// <summary>
        /// FluentValidation replaces the {PropertyName} placeholder with the name of the property
        /// being checked.
        /// </summary>
        private const string PropertyName = "{PropertyName}";

        /// <summary>
        /// Valida se um campo foi digitado (Obrigatório).
        /// </summary>
        /// <typeparam name="T">Classe do campo.</typeparam>
        /// <typeparam name="TProperty"></typeparam>
        /// <param name="builder"></param>
        /// <returns></returns>
        public static IRuleBuilderOptions<T, TProperty> CampoObrigatorio<T, TProperty>(this IRuleBuilder<T, TProperty> builder)
        {
            // NotEmpty rejects null, empty strings, whitespace-only strings and default values.
            return builder.NotEmpty().WithMessage(string.Format(Strings.Campo_P1_Obrigatorio, PropertyName));
        }
    }
}
