namespace Dalririo.Ponto.Mobile.Domain.DTO;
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
