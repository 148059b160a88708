/*
 * Read-only mail server connection settings: host, port, SSL handling, credentials and sender
 * address.
 */
namespace TortaVia.Push.Email
{
    public interface ISetting
    {
        string Server { get; }
        int Port { get; }

        bool UseSsl { get; }

        bool AllowSslError { get; }

        string Username { get; }

        string Password { get; }
        string FromAddress { get; }
    }
}
