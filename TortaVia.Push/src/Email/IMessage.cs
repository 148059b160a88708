/*
 * Email message adds a subject, MIME subtype and body to the shared push message.
 */
namespace TortaVia.Push.Email
{
    public interface IMessage : Push.IMessage
    {
        string Subject { get; }
        string SubMimeType { get; }
        string Body { get; }
    }
}
