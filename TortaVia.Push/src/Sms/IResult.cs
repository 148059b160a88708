/*
 * SMS push result that adds a PushId, the kind of value GetPushState takes as its pushId.
 */
namespace TortaVia.Push.Sms
{
    public interface IResult : Push.IResult
    {
        string PushId { get; }
    }
}
