using System.Data;
using Com.ZenmeTro.Infrastructure.Repositories;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Inquiry.Repository
{
    public class QuotationContractOfInquiryTaskRepository : IQuotationContractOfInquiryTaskRepository
    {
        /// <summary>
        /// 供应商对分给他的那份海外询价报价，返回保存的报价数（0 = 没有这份询价）
        /// </summary>
        public int SaveQuote(Quote quote, string userName)
        {
            int count = SqlQuery.NonQuery("INSERT INTO telvalio.dbo.InquiryListQuotation (InquiryListSuppliersID, InquiryListID, SupplierUserName, Price, Currency, Number, Unit, Purity, DeliveryDay, Remark, InputTime) SELECT s.InquiryListSuppliersID, s.InquiryListID, s.SupplierUserName, @Price, @Currency, @Number, @Unit, @Purity, @DeliveryDay, @Remark, GETDATE() FROM telvalio.dbo.InquiryListSuppliers s WHERE s.Ification = @Ification AND s.SupplierUserName = @UserName AND s.Status <> 2",
                "@Price", quote.Price, "@Currency", quote.Currency ?? "USD", "@Number", quote.Number, "@Unit", quote.Unit, "@Purity", quote.Purity, "@DeliveryDay", quote.DeliveryDay, "@Remark", quote.Remark,
                "@Ification", quote.Ification ?? "", "@UserName", userName ?? "");
            if (count > 0)
            {
                SqlQuery.NonQuery("UPDATE telvalio.dbo.InquiryListSuppliers SET Status = 1 WHERE Ification = @Ification", "@Ification", quote.Ification);
            }
            return count;
        }

        public DataSet GetInquiryUserInfo(string ification)
        {
            return SqlQuery.DataSet("SELECT i.InquiryEmail, i.Cas, i.ProductName AS ProdEName, s.InquiryListSuppliersID, s.EmailVerificationCode FROM telvalio.dbo.InquiryListSuppliers s JOIN telvalio.dbo.InquiryList i ON i.InquiryListID = s.InquiryListID WHERE s.Ification = @Ification", "@Ification", ification);
        }
    }
}
