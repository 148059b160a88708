/*
 * Sends one message to a target list of any size. Blank and duplicate targets are removed first.
 * The cleaned list is then split into batches of at most TargetMax. PushAsync is awaited once per
 * batch, one after another, and the results are returned in batch order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace TortaVia.Push
{
    public static class IPushExtented
    {
        public static async Task<List<Result>> PushOverTargetMaxAsync<Result, Message>(this IPush<Message, Result> push, IEnumerable<string> targetList, Message message)
            where Result : IResult
            where Message : IMessage
        {
            // A null or empty list is handed to PushAsync unchanged, so the implementation decides
            // the outcome, and the list holds one result.
            if (targetList == null || !targetList.Any())
            {
                var result = new List<Result>();
                result.Add(await push.PushAsync(targetList, message).ConfigureAwait(false));
                return result;
            }

            var newTargetList = (from t in targetList
                                 where !string.IsNullOrWhiteSpace(t)
                                 select t).Distinct().ToList();

            if (newTargetList.Count < push.TargetMax)
            {
                var result = new List<Result>();
                result.Add(await push.PushAsync(newTargetList, message).ConfigureAwait(false));
                return result;
            }

            var resultList = new List<Result>();
            // For example, with TargetMax 100 and 250 cleaned targets, i takes 0, 1 and 2, giving
            // batches of 100, 100 and 50.
            for (var i = 0; i * push.TargetMax < newTargetList.Count; i++)
            {
                var sublist = newTargetList.Skip(i * push.TargetMax)
                                           .Take(push.TargetMax).ToList();

                if (sublist.Count > 0)
                    resultList.Add(await push.PushAsync(sublist, message).ConfigureAwait(false));
            }

            return resultList;
        }
    }
}
