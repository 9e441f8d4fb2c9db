using System;
using System.Configuration;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 发送邮件（SMTP服务器、端口取自appSettings）
    /// </summary>
    public static class SendEmailHelper
    {
        /// <summary>
        /// 以指定的发件账户发送一封HTML邮件
        /// </summary>
        public static bool SendEmail(string smtpUser, string displayName, string smtpPass, string to, string subject, string body)
        {
            try
            {
                MailMessage message = new MailMessage();
                message.From = new MailAddress(smtpUser, displayName, Encoding.UTF8);
                message.To.Add(to);
                message.Subject = subject;
                message.SubjectEncoding = Encoding.UTF8;
                message.Body = body;
                message.BodyEncoding = Encoding.UTF8;
                message.IsBodyHtml = true;
                using (SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"], int.Parse(ConfigurationManager.AppSettings["SmtpPort"])))
                {
                    client.Credentials = new NetworkCredential(smtpUser, smtpPass);
                    client.Send(message);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
