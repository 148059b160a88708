/*
 * Generic push channel contract: a target limit, a per-target validity check, and an async send of
 * one message to a list of targets that yields one result.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaVia.Push
{
    public interface IPush<Message, Result>
        where Message : IMessage
        where Result : IResult
    {
        int TargetMax { get; }

        bool CheckTarget(string target);

        Task<Result> PushAsync(IEnumerable<string> targetList, Message message);
    }
}
