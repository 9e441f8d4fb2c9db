/*
 * A mail-sending contract plus a static holder for one shared instance.
 * InitializeEmailServiceFactory must run first, or GetEmailService returns null.
 */
namespace Com.ZenmeTro.Infrastructure.Email
{
    public interface IEmailService
    {
        void SendMail(string[] tos, string subject, string body);
    }

    public static class EmailServiceFactory
    {
        private static IEmailService _emailService;

        public static void InitializeEmailServiceFactory(IEmailService emailService)
        {
            _emailService = emailService;
        }

        public static IEmailService GetEmailService()
        {
            return _emailService;
        }
    }
}
