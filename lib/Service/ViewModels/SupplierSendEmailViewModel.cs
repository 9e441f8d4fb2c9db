/*
 * One outgoing supplier email: sender and recipient user names, address, subject, body and a file
 * name string. IsSend and ErrorMessage record the outcome of sending.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 给供应商发送的邮件
    /// </summary>
    public class SupplierSendEmailViewModel
    {
        public string FromUserName { get; set; }
        public string ToUserName { get; set; }
        public string MailTo { get; set; }
        public string MailSubject { get; set; }
        public string MailBody { get; set; }
        public string StrFileName { get; set; }
        public bool IsSend { get; set; }
        public string ErrorMessage { get; set; }
    }
}
