/*
 * Plain SMS message with settable sign name, template code and data; PushData stays null until
 * assigned.
 */
using System.Collections.Generic;

namespace TortaVia.Push.Sms
{
    public class Message : IMessage
    {
        public string SignName { get; set; }
        public string TemplateCode { get; set; }
        public IDictionary<string, string> PushData { get; set; }
    }
}
