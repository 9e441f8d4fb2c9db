/*
 * Request to start an inquiry: the chemical id and user name are fixed by the constructor, while
 * the selected supplier CBSID array is set later and is null until then.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class InquiryEnterRequestToService
    {
        public InquiryEnterRequestToService(string chemId, string userName)
        {
            this.ChemId = chemId;
            this.UserName = userName;
        }

        public string ChemId { get; private set; }

        public string UserName { get; private set; }

        /// <summary>
        /// 所选供应商
        /// </summary>
        public string[] CBSID { get; set; }
    }
}
