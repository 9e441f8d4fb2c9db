using System;
using System.Data;
using Com.ZenmeTro.Infrastructure.Repositories;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Inquiry.Repository
{
    /// <summary>
    /// 供应商的询价任务与报价（telvalio.dbo.TaskOfInquiry, PurchaseHelperQuotation）
    /// </summary>
    public class TaskOfInquiryContractRepository : ITaskOfInquiryContractRepository
    {
        private const string TaskColumns = "SELECT t.TaskOfInquiryID, t.PurchaseHelperInquireListID, t.Owner, t.TaskStatus, i.ProductName, i.CAS, i.Purity, i.Remark, v.Name AS InvoiceTypeName, t.CreateDate FROM telvalio.dbo.TaskOfInquiry t JOIN telvalio.dbo.PurchaseHelperInquireList i ON i.PurchaseHelperInquireListID = t.PurchaseHelperInquireListID LEFT JOIN telvalio.dbo.InvoiceTypeOfInquiry v ON v.InvoiceTypeOfInquiryID = i.InvoiceTypeId ";

        public DataTable GetTasksOfWaitQuatation(string owner, string cas, long taskId, int skip, int take)
        {
            return SqlQuery.Table(TaskColumns + "WHERE (@TaskId > 0 AND t.TaskOfInquiryID = @TaskId) OR (@TaskId = 0 AND t.Owner = @Owner AND t.TaskStatus = 0 AND i.InquiryStatus <> 2 AND (@Cas = '' OR i.CAS = @Cas)) ORDER BY t.CreateDate DESC, t.TaskOfInquiryID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY",
                "@TaskId", taskId, "@Owner", owner ?? "", "@Cas", cas ?? "", "@Skip", skip, "@Take", take);
        }

        public DataTable GetTasksOfQuatation(string owner, string cas, int skip, int take)
        {
            return SqlQuery.Table("SELECT t.TaskOfInquiryID, t.PurchaseHelperInquireListID, i.ProductName, i.CAS, q.PurchaseHelperQuotationID, q.DelieryWayName, v.Name AS InvoiceTypeName, q.QuotationDate FROM telvalio.dbo.TaskOfInquiry t JOIN telvalio.dbo.PurchaseHelperInquireList i ON i.PurchaseHelperInquireListID = t.PurchaseHelperInquireListID JOIN telvalio.dbo.PurchaseHelperQuotation q ON q.TaskOfInquiryID = t.TaskOfInquiryID LEFT JOIN telvalio.dbo.InvoiceTypeOfInquiry v ON v.InvoiceTypeOfInquiryID = q.InvoiceTypeId WHERE t.Owner = @Owner AND t.TaskStatus = 1 AND (@Cas = '' OR i.CAS = @Cas) ORDER BY q.QuotationDate DESC, q.PurchaseHelperQuotationID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY",
                "@Owner", owner, "@Cas", cas ?? "", "@Skip", skip, "@Take", take);
        }

        public DataTable GetRequireds(long inquiryId)
        {
            return SqlQuery.Table("SELECT r.Number, u.Name AS UnitName FROM telvalio.dbo.PurchaseHelperInquireListRequired r LEFT JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID = r.UnitId WHERE r.PurchaseHelperInquireListID = @Id ORDER BY r.RequiredID", "@Id", inquiryId);
        }

        public DataTable GetQuotationItems(long quotationId)
        {
            return SqlQuery.Table("SELECT q.Price, q.Currency, q.Number, u.Name AS UnitName, q.Qty FROM telvalio.dbo.PurchaseHelperQuotationItem q LEFT JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID = q.UnitId WHERE q.PurchaseHelperQuotationID = @Id ORDER BY q.PurchaseHelperQuotationItemID", "@Id", quotationId);
        }

        public DataTable GetTask(long taskId)
        {
            return SqlQuery.Table("SELECT t.TaskOfInquiryID, t.PurchaseHelperInquireListID, t.Owner, t.TaskStatus FROM telvalio.dbo.TaskOfInquiry t WHERE t.TaskOfInquiryID = @Id", "@Id", taskId);
        }

        public string GetDelieryWayName(int delieryWayId)
        {
            return Com.ZenmeTro.Utils.Utils.GetString(SqlQuery.Scalar("SELECT Name FROM telvalio.dbo.DelieryWayOfInquiry WHERE DelieryWayOfInquiryID = @Id", "@Id", delieryWayId));
        }

        public string GetSupplierName(string userName)
        {
            return Com.ZenmeTro.Utils.Utils.GetString(SqlQuery.Scalar("SELECT CASE WHEN COALESCE(CompanyName_CN, '') = '' THEN user_name ELSE CompanyName_CN END FROM telvalio.dbo.TelvaLioUser WHERE user_name = @UserName", "@UserName", userName));
        }

        public long AddQuotation(long inquiryId, long taskId, string owner, string supplierName, int delieryWayId, string delieryWayName, int invoiceTypeId, DateTime quotationDate)
        {
            return Convert.ToInt64(SqlQuery.Scalar("INSERT INTO telvalio.dbo.PurchaseHelperQuotation (PurchaseHelperInquireListID, Owner, SupplierNameOfQuatation, DelieryWayId, DelieryWayName, QuotationDate, TaskOfInquiryID, InvoiceTypeId) VALUES (@InquiryId, @Owner, @SupplierName, @DelieryWayId, @DelieryWayName, @QuotationDate, @TaskId, @InvoiceTypeId); SELECT SCOPE_IDENTITY();",
                "@InquiryId", inquiryId, "@Owner", owner, "@SupplierName", supplierName, "@DelieryWayId", delieryWayId, "@DelieryWayName", delieryWayName, "@QuotationDate", quotationDate, "@TaskId", taskId, "@InvoiceTypeId", invoiceTypeId));
        }

        public void AddQuotationItem(long quotationId, ItemsOfQuotationContractViewModel item)
        {
            SqlQuery.NonQuery("INSERT INTO telvalio.dbo.PurchaseHelperQuotationItem (PurchaseHelperQuotationID, Price, Currency, DeliveryDay, Number, UnitId, Qty, IsTax, IsStock, Purity) VALUES (@QuotationId, @Price, @Currency, @DeliveryDay, @Number, @UnitId, @Qty, @IsTax, @IsStock, @Purity)",
                "@QuotationId", quotationId, "@Price", item.Price, "@Currency", item.Currency ?? "CNY", "@DeliveryDay", item.DeliveryDay, "@Number", item.Number,
                "@UnitId", item.PackAgeUnitOfInquiryProduct == null ? 0L : item.PackAgeUnitOfInquiryProduct.Id, "@Qty", item.Qty, "@IsTax", item.IsTax, "@IsStock", item.IsStock, "@Purity", item.Purity);
        }

        public void SetTaskQuoted(long taskId, long inquiryId)
        {
            SqlQuery.NonQuery("UPDATE telvalio.dbo.TaskOfInquiry SET TaskStatus = 1 WHERE TaskOfInquiryID = @TaskId; UPDATE telvalio.dbo.PurchaseHelperInquireList SET InquiryStatus = 1 WHERE PurchaseHelperInquireListID = @InquiryId AND InquiryStatus = 0", "@TaskId", taskId, "@InquiryId", inquiryId);
        }

        public void CancelTask(long taskId, string owner)
        {
            SqlQuery.NonQuery("UPDATE telvalio.dbo.TaskOfInquiry SET TaskStatus = 2 WHERE TaskOfInquiryID = @TaskId AND Owner = @Owner AND TaskStatus = 0", "@TaskId", taskId, "@Owner", owner);
        }
    }
}
