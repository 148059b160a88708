// Runs the loopback SMTP receiver (stand-in for the mail server) for a local run of the service:
// `mono TortaVia.Stubs.SmtpLoopback.exe [port]` (default 50025, the port of the shipped EmailConfig.json)
// prints every message it receives.
using System;

namespace TortaVia.Stubs.SmtpLoopback
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 50025;
            using (var server = new SmtpLoopbackServer(port))
            {
                Console.WriteLine($"SMTP loopback receiver on 127.0.0.1:{port}");
                foreach (var mail in server.Mails.GetConsumingEnumerable())
                    Console.WriteLine($"From: {mail.From}\r\nTo: {string.Join(", ", mail.To)}\r\n{mail.Data}");
            }
        }
    }
}
