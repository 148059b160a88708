/*
 * Notification message contract: title, body, optional end time, and an action with untyped data.
 */
using System;

namespace TortaVia.Push.Notification
{
    public interface IMessage : Push.IMessage
    {
        string Title { get; }
        string Body { get; }
        DateTime? EndTime { get; }
        string Action { get; }
        object ActionData { get; }
    }
}
