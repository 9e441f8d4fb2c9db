/*
 * Reads and updates one supplier's shares of inquiries and their quotations through SqlQuery. The
 * listing joins each share to its inquiry and unit, then filters and pages in SQL. The cancel
 * methods write Status 2 with a reason and note, and the quotation reads sort newest first.
 */
using System;
using System.Data;
using Com.ZenmeTro.Infrastructure.Repository;
using Com.ZenmeTro.Inquiry.Inquiry;

namespace Com.ZenmeTro.Inquiry.Repository.Inquiry
{
    /// <summary>
    /// 海外询价分给供应商的那份（telvalio.dbo.InquiryListSuppliers）及其报价
    /// </summary>
    public class InquiryManagerRepository : IInquiryManagerRepository
    {
        public DataSet GetInquirysOfSupplier(string userName, int status, string cas, DateTime from, int skip, int take, bool totalrecord)
        {
            // COUNT(*) OVER() puts the total matching row count on every returned row, computed
            // before OFFSET; totalrecord only picks the column name, totalrecord or total. For
            // example, skip 20 with take 10 returns rows 21 to 30, and an empty cas turns off the
            // CAS filter.
            return SqlQuery.DataSet("SELECT s.InquiryListSuppliersID, s.InquiryListID, s.Ification, s.Status, s.InputTime, i.InquiryUserName, i.Name, i.Cas, i.ProductName, i.Number, u.Name AS UnitName, i.PortDescribe, i.Remark, COUNT(*) OVER() AS "
                + (totalrecord ? "totalrecord" : "total")
                + " FROM telvalio.dbo.InquiryListSuppliers s JOIN telvalio.dbo.InquiryList i ON i.InquiryListID = s.InquiryListID LEFT JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID = i.Unit WHERE s.SupplierUserName = @UserName AND s.Status = @Status AND (@Cas = '' OR i.Cas = @Cas) AND s.InputTime >= @From ORDER BY s.InputTime DESC, s.InquiryListSuppliersID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY",
                "@UserName", userName, "@Status", status, "@Cas", cas ?? "", "@From", from, "@Skip", skip, "@Take", take);
        }

        public void CancelInquiry(string inquiryNo, string reason, string note, string userName)
        {
            // The first statement sets the inquiry to Status 2 only if this user holds a share in
            // it. The second cancels only that inquiry's shares still at Status 0, leaving shares
            // in any other status untouched.
            SqlQuery.NonQuery("UPDATE telvalio.dbo.InquiryList SET Status = 2 WHERE InquiryListID = @Id AND InquiryListID IN (SELECT s.InquiryListID FROM telvalio.dbo.InquiryListSuppliers s WHERE s.SupplierUserName = @UserName); UPDATE telvalio.dbo.InquiryListSuppliers SET Status = 2, CancelReason = @Reason, CancelNote = @Note WHERE InquiryListID = @Id AND Status = 0 AND InquiryListID IN (SELECT o.InquiryListID FROM (SELECT InquiryListID FROM telvalio.dbo.InquiryListSuppliers WHERE SupplierUserName = @UserName) o)",
                "@Id", inquiryNo, "@Reason", reason, "@Note", note, "@UserName", userName);
        }

        public void SupplierCancelQuote(string inquiryNo, string reason, string note, string ification)
        {
            // Cancels only the share matching both the inquiry and the Ification, whatever its
            // current status.
            SqlQuery.NonQuery("UPDATE telvalio.dbo.InquiryListSuppliers SET Status = 2, CancelReason = @Reason, CancelNote = @Note WHERE InquiryListID = @Id AND Ification = @Ification",
                "@Id", inquiryNo, "@Reason", reason, "@Note", note, "@Ification", ification);
        }

        public DataTable GetCurrency()
        {
            return SqlQuery.Table("SELECT CurrencyID, Code, Name FROM telvalio.dbo.Currency ORDER BY CurrencyID");
        }

        public DataSet GetQuotation_Global(long inquiryListId, string userName)
        {
            // Returns every quote this supplier saved for the inquiry; SaveQuote inserts a new row
            // each time, so repeated quotes all appear.
            return SqlQuery.DataSet("SELECT q.InquiryListQuotationID, q.Price, q.Currency, q.Number, q.Unit, q.Purity, q.DeliveryDay, q.Remark, q.InputTime FROM telvalio.dbo.InquiryListQuotation q WHERE q.InquiryListID = @Id AND q.SupplierUserName = @UserName ORDER BY q.InputTime DESC, q.InquiryListQuotationID DESC",
                "@Id", inquiryListId, "@UserName", userName);
        }

        public DataSet GetQuotationSupplierInfo(long inquiryListId, string ification)
        {
            // The LEFT JOINs keep the share row even with no matching user or no quote yet, giving
            // null user or quote columns.
            return SqlQuery.DataSet("SELECT s.SupplierUserName, u.CompanyName_EN, u.CompanyName_CN, u.Email, u.Tel, q.Price, q.Currency, q.Number, q.Unit, q.Purity, q.DeliveryDay, q.Remark, q.InputTime FROM telvalio.dbo.InquiryListSuppliers s LEFT JOIN telvalio.dbo.TelvaLioUser u ON u.user_name = s.SupplierUserName LEFT JOIN telvalio.dbo.InquiryListQuotation q ON q.InquiryListSuppliersID = s.InquiryListSuppliersID WHERE s.InquiryListID = @Id AND s.Ification = @Ification ORDER BY q.InputTime DESC",
                "@Id", inquiryListId, "@Ification", ification);
        }
    }
}
