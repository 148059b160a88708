/*
 * SMS message contract with a sign name, a template code and string key-value push data, all
 * settable.
 */
using System.Collections.Generic;

namespace TortaVia.Push.Sms
{
    public interface IMessage : Push.IMessage
    {
        string SignName { get; set; }
        string TemplateCode { get; set; }
        IDictionary<string, string> PushData { get; set; }
    }
}
