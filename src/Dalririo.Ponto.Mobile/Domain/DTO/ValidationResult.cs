/*
 * Result subtype that reshapes FluentValidation failures into a dictionary keyed by property name.
 */
using FluentValidation;
using System.Collections.Generic;
using System.Linq;

namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class ValidationResult : Result
{
    public ValidationResult(ValidationException validationException) : this(validationException.Errors) { }

    public ValidationResult(IEnumerable<FluentValidation.Results.ValidationFailure> erros)
    {
        // A property with one failure maps to a single string, and one with several maps to a
        // string array; for example, two failures on Senha give string[2], and one on Cpf gives a
        // plain string.
        Erros = erros.GroupBy(v => v.PropertyName)
                     .ToDictionary(v => v.Key,
                         v => v.Count() <= 1 ? (object)v.First().ErrorMessage :
                                               v.Select(e => e.ErrorMessage).ToArray());
    }

    public Dictionary<string, object> Erros { get; set; }
}
