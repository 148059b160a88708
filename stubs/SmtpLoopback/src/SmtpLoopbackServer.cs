// Stand-in for the mail server (an outside server not available here), for tests and local runs: a small SMTP
// receiver on 127.0.0.1:<port> that speaks HELO/EHLO, MAIL FROM, RCPT TO, DATA, RSET, NOOP and QUIT, accepts
// every message without authentication or TLS and keeps it in Mails.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace TortaVia.Stubs.SmtpLoopback
{
    public sealed class SmtpLoopbackServer : IDisposable
    {
        private readonly TcpListener listener;

        public SmtpLoopbackServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(Loop);
        }

        /// <summary>Every message received, in arrival order.</summary>
        public BlockingCollection<ReceivedMail> Mails { get; } = new BlockingCollection<ReceivedMail>();

        private async Task Loop()
        {
            for (;;)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync().ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Session(client));
            }
        }

        private async Task Session(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            using (var reader = new StreamReader(stream, Encoding.UTF8))
            using (var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true })
            {
                var mail = new ReceivedMail();
                await writer.WriteLineAsync("220 127.0.0.1 loopback SMTP");
                for (string line; (line = await reader.ReadLineAsync()) != null;)
                {
                    string verb = line.Length < 4 ? line.ToUpperInvariant() : line.Substring(0, 4).ToUpperInvariant();
                    switch (verb)
                    {
                        case "HELO":
                        case "EHLO":
                        case "NOOP":
                            await writer.WriteLineAsync("250 127.0.0.1");
                            break;
                        case "MAIL":
                            mail = new ReceivedMail { From = Address(line) };
                            await writer.WriteLineAsync("250 OK");
                            break;
                        case "RCPT":
                            mail.To.Add(Address(line));
                            await writer.WriteLineAsync("250 OK");
                            break;
                        // DATA is accepted even when no MAIL FROM or RCPT TO came before it,
                        // giving a message with a null sender and no recipients, where a standard
                        // SMTP server replies 503 for that order of commands.
                        case "DATA":
                            await writer.WriteLineAsync("354 End data with <CR><LF>.<CR><LF>");
                            var data = new StringBuilder();
                            for (string text; (text = await reader.ReadLineAsync()) != null && text != ".";)
                                data.Append(text.StartsWith(".") ? text.Substring(1) : text).Append("\r\n");
                            mail.Data = data.ToString();
                            Mails.Add(mail);
                            mail = new ReceivedMail();
                            await writer.WriteLineAsync("250 OK");
                            break;
                        case "RSET":
                            mail = new ReceivedMail();
                            await writer.WriteLineAsync("250 OK");
                            break;
                        case "QUIT":
                            await writer.WriteLineAsync("221 Bye");
                            return;
                        default:
                            await writer.WriteLineAsync("502 Command not implemented");
                            break;
                    }
                }
            }
        }

        /// <summary>The address between the angle brackets of a MAIL FROM / RCPT TO line.</summary>
        private static string Address(string line)
        {
            int open = line.IndexOf('<'), close = line.IndexOf('>', open + 1);
            return open < 0 || close < 0 ? line.Substring(line.IndexOf(':') + 1).Trim() : line.Substring(open + 1, close - open - 1);
        }

        public void Dispose() => listener.Stop();
    }
}
