namespace TortaVia.Push
{
    /// <summary>
    /// Content shared by every message kind (e-mail, text message, notification) a sender takes.
    /// </summary>
    public interface IMessage
    {
    }
}
