/*
 * Carries a validity flag and a message. The parameterless constructors leave IsValid false and
 * Message null. The generic form adds Data, which holds default(T) until it is set.
 */
namespace Dalririo.Ponto.Mobile.Domain.DTO;

public class Result
{
    public Result()
    {
    }

    public Result(bool isValid, string message = default)
    {
        IsValid = isValid;
        Message = message;
    }

    public bool IsValid { get; set; }
    public string Message { get; set; }
}

/// <summary>
/// Adds a typed payload; the default message is null.
/// </summary>
public class Result<T> : Result
{
    public Result()
    {
    }

    public Result(bool isValid, T data, string message = default) : base(isValid, message)
    {
        Data = data;
    }

    public T Data { get; set; }
}
