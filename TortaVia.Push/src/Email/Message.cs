/*
 * Mutable email message whose subject, MIME subtype and body are all settable.
 */
namespace TortaVia.Push.Email
{
    public class Message : IMessage
    {
        public string Subject { get; set; }
        public string SubMimeType { get; set; }
        public string Body { get; set; }
    }
}
