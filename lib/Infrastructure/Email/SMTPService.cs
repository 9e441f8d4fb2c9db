/*
 * Sends one HTML message to each given recipient. The sender comes from SmtpFrom, and the SMTP
 * client is built from the SmtpHost and SmtpPort app settings.
 */
using System.Configuration;
using System.Net.Mail;

namespace Com.ZenmeTro.Infrastructure.Email
{
    /// <summary>
    /// 通过SMTP发送邮件（服务器、端口、发件人取自appSettings）
    /// </summary>
    public class SMTPService : IEmailService
    {
        public void SendMail(string[] tos, string subject, string body)
        {
            MailMessage message = new MailMessage();
            message.From = new MailAddress(ConfigurationManager.AppSettings["SmtpFrom"]);
            foreach (string to in tos)
            {
                message.To.Add(to);
            }
            message.Subject = subject;
            message.Body = body;
            message.IsBodyHtml = true;
            // int.Parse throws if SmtpPort is missing or not numeric; every exception here reaches
            // the caller.
            using (SmtpClient client = new SmtpClient(ConfigurationManager.AppSettings["SmtpHost"], int.Parse(ConfigurationManager.AppSettings["SmtpPort"])))
            {
                client.Send(message);
            }
        }
    }
}
