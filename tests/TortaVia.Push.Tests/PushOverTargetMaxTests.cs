/*
 * Tests PushOverTargetMaxAsync, called on a sender that takes 2 targets a call and echoes them in
 * Code, so each result shows one batch. Targets come out without blanks or repeats, in first-seen
 * order, split into batches of TargetMax. No targets at all still gives one call, with a null
 * list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TortaVia.Push;
using Xunit;

namespace TortaVia.Push.Tests
{
    public class Result : IResult
    {
        public bool Success => true;
        public string Code { get; set; }
        public string Message => null;
    }

    /// <summary>A sender taking at most 2 targets a call, answering with the targets it got.</summary>
    public class Pusher : IPush<Email.Message, Result>
    {
        public int TargetMax => 2;
        public bool CheckTarget(string target) => true;
        public Task<Result> PushAsync(IEnumerable<string> targetList, Email.Message message) =>
            Task.FromResult(new Result { Code = targetList == null ? null : string.Join(",", targetList) });
    }

    public class PushOverTargetMaxTests
    {
        [Fact]
        public async Task TargetsAreCleanedAndSentInBatchesOfTargetMax()
        {
            // " " and the second "a" are dropped, leaving a,b,c,d,e, which batches of 2 split into
            // a,b / c,d / e.
            var results = await new Pusher().PushOverTargetMaxAsync(new[] { "a", "b", " ", "a", "c", "d", "e" }, new Email.Message());
            Assert.Equal(new[] { "a,b", "c,d", "e" }, results.Select(r => r.Code));
        }

        [Fact]
        public async Task FewTargetsOrNoneGoInOneCall()
        {
            // "" and the repeated "a" are dropped, so one target goes in a single call.
            Assert.Equal("a", (await new Pusher().PushOverTargetMaxAsync(new[] { "a", "", "a" }, new Email.Message())).Single().Code);
            // A null target list still makes one call, and that call gets null.
            Assert.Null((await new Pusher().PushOverTargetMaxAsync(null, new Email.Message())).Single().Code);
        }
    }
}
