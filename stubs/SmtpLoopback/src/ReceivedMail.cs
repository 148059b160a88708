// Part of the loopback SMTP receiver (stand-in for the mail server): one message as it was sent.
using System.Collections.Generic;

namespace TortaVia.Stubs.SmtpLoopback
{
    public sealed class ReceivedMail
    {
        /// <summary>The MAIL FROM address.</summary>
        public string From { get; set; }

        /// <summary>The RCPT TO addresses.</summary>
        public List<string> To { get; } = new List<string>();

        /// <summary>The DATA text (headers and encoded body), dot-stuffing undone.</summary>
        public string Data { get; set; }
    }
}
