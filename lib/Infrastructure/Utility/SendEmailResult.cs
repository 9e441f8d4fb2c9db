/*
 * Overall outcome of a supplier list send: success flag, comma-joined recipients and names, last
 * body and concatenated errors.
 */
namespace Com.ZenmeTro.Infrastructure.Utility
{
    /// <summary>
    /// 询价邮件发送结果
    /// </summary>
    public class SendEmailResult
    {
        public bool Result { get; set; }
        public string SupplierUserName { get; set; }
        public string MailTo { get; set; }
        public string MailSubject { get; set; }
        public string MailBody { get; set; }
        public string ErrorMessage { get; set; }
    }
}
