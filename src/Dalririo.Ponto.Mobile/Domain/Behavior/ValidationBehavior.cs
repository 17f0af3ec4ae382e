/*
 * Runs as a MediatR pipeline step before the request handler. It passes the request to every
 * registered FluentValidation validator and gathers all their failures. If there is any failure it
 * throws one ValidationException and the handler never runs; otherwise it calls the next step.
 */
using FluentValidation;
using MediatR;
using System.Linq;

namespace Dalririo.Ponto.Mobile.Domain.Behavior;

public class ValidationBehavior<TRequest, TResponse> : IPipelineBehavior<TRequest, TResponse>
{
    private readonly IEnumerable<IValidator<TRequest>> _validators;

    public ValidationBehavior(IEnumerable<IValidator<TRequest>> validator)
    {
        _validators = validator;
    }

    public Task<TResponse> Handle(
        TRequest request,
        CancellationToken cancellationToken,
        RequestHandlerDelegate<TResponse> next)
    {
        var context = new ValidationContext<TRequest>(request);

        // Every validator runs, even after an earlier one fails, so the exception reports all
        // errors at once; with no validators registered the list is empty and next() runs.
        var failures = _validators
            .Select(v => v.Validate(context))
            .SelectMany(result => result.Errors)
            .Where(f => f != null)
            .ToList();

        if (failures.Any())
        {
            throw new ValidationException(failures);
        }

        return next();
    }
}
