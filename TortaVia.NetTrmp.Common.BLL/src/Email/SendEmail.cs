/*
 * Sends one mail through System.Net.Mail.SmtpClient, using SMTP settings read from the platform
 * configuration on every call, and reports success as a bool instead of throwing.
 */
using System;
using System.Net;
using System.Net.Mail;
using Microsoft.Extensions.Configuration;
using TortaVia.Logger;

namespace TortaVia.NetTrmp.Common.BLL.Email
{
    /// <summary>
    /// 发送邮件。邮件服务器取自平台配置 connection/EmailConfig.json 的 Setting:Smtp
    /// （Server、Port、UseSsl、Username、Password、FromAddress）。
    /// </summary>
    public static class SendEmail
    {
        /// <summary>
        /// 发送一封邮件，返回是否发出；没有收件人或没有配置邮件服务器时不发送，发送失败记入日志
        /// </summary>
        public static bool SendEmailResult(string toAddress, string subject, string body, bool isBodyHtml = true)
        {
            if (string.IsNullOrWhiteSpace(toAddress)) return false;
            // Every link in the settings chain may be null. A missing section or a blank Server
            // returns false without any attempt to send.
            var smtp = NetTrmpEnvironment.Setting?.Connection?.EmailUrlSetting?.Setting?.GetSection("Smtp");
            string server = smtp?.GetValue<string>("Server");
            if (string.IsNullOrWhiteSpace(server)) return false;
            try
            {
                // Port defaults to 25 and UseSsl to false when they are absent. Both the client
                // and the message are disposed after sending.
                using (var client = new SmtpClient(server, smtp.GetValue("Port", 25)))
                using (var message = new MailMessage(smtp.GetValue<string>("FromAddress"), toAddress, subject, body))
                {
                    message.IsBodyHtml = isBodyHtml;
                    client.EnableSsl = smtp.GetValue("UseSsl", false);
                    string username = smtp.GetValue<string>("Username");
                    // Credentials are set only when a username is configured; otherwise the client
                    // sends without them.
                    if (!string.IsNullOrEmpty(username))
                        client.Credentials = new NetworkCredential(username, smtp.GetValue<string>("Password"));
                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception, including a malformed address rejected by the MailMessage
                // constructor, is logged when a logger exists and is reported as false.
                NetTrmpEnvironment.Logger?.Error($"邮件发送失败：{toAddress} {subject}", ex);
                return false;
            }
        }
    }
}
