/*
 * Saves a supplier quote and reads inquiry contact data for a share.
 */
using System.Data;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IQuotationContractOfInquiryTaskRepository
    {
        int SaveQuote(Quote quote, string userName);
        DataSet GetInquiryUserInfo(string ification);
    }
}
