/*
 * Mutable notification message with settable title, body, optional end time, action name and
 * untyped action data.
 */
using System;

namespace TortaVia.Push.Notification
{
    public class Message : IMessage
    {
        public string Title { get; set; }
        public string Body { get; set; }
        public DateTime? EndTime { get; set; }
        public string Action { get; set; }
        public object ActionData { get; set; }
    }
}
