/*
 * Outcome of a push: a success flag plus a code and a message.
 */
namespace TortaVia.Push
{
    public interface IResult
    {
        bool Success { get; }

        string Code { get; }

        string Message { get; }
    }
}
