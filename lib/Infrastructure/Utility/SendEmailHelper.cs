/*
 * Sends HTML mail in three ways. One uses caller-supplied SMTP credentials and returns true or
 * false. One sends to a list of suppliers through SMTPService and collects errors per message. One
 * sends to a single address through SMTPService and leaves exceptions to the caller.
 */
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
                // Every failure, from a missing SmtpPort to an SMTP error, is caught and reported
                // as false.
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

        /// <summary>
        /// 给供应商逐个发询价邮件，返回汇总结果
        /// </summary>
        public static SendEmailResult SendEmail(System.Collections.Generic.List<EmailInof> list)
        {
            // Result stays true unless some send throws; an empty list returns true with empty
            // recipient and name strings.
            var res = new SendEmailResult { Result = true, MailSubject = "询价单", MailBody = "", MailTo = "", SupplierUserName = "", ErrorMessage = "" };
            foreach (var info in list)
            {
                // MailBody is overwritten for each supplier, so the returned result holds the last
                // supplier's body.
                res.MailBody = string.Format("{0}您好：<br />{1} 询价 {2}（CAS {3}），需求量 {4}，收货地址 {5}。",
                    info.SupplierUserName, info.PersonOfInquiry, info.ProductName, info.CAS, info.Demand, info.ReceivingAddress);
                try
                {
                    new Com.ZenmeTro.Infrastructure.Email.SMTPService().SendMail(new[] { info.MailTo }, res.MailSubject, res.MailBody);
                }
                catch (Exception ex)
                {
                    // A failure does not stop the loop; error messages are concatenated with no
                    // separator.
                    res.Result = false;
                    res.ErrorMessage += ex.Message;
                }
                // Recipient and name are appended even when sending failed, each followed by a
                // comma, e.g. "A,B,".
                res.MailTo += info.MailTo + ",";
                res.SupplierUserName += info.SupplierUserName + ",";
            }
            return res;
        }

        /// <summary>
        /// 以系统发件账户发送一封HTML邮件
        /// </summary>
        public static void SendEmail(string to, string subject, string body)
        {
            // Exceptions from SMTPService propagate; unlike the credential overload, nothing is
            // caught here.
            new Com.ZenmeTro.Infrastructure.Email.SMTPService().SendMail(new[] { to }, subject, body);
        }
    }
}
