/*
 * Persistence for inquiry tasks. It covers paged task lists for quoting, reads of requirements,
 * quotation items, a task and lookup names, and writes that add a quotation, add its items, mark a
 * task quoted or cancel it. AddQuotation returns a long, and AddQuotationItem takes a quotation
 * id.
 */
using System.Data;

namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface ITaskOfInquiryContractRepository
    {
        DataTable GetTasksOfWaitQuatation(string owner, string cas, long taskId, int skip, int take);
        DataTable GetTasksOfQuatation(string owner, string cas, int skip, int take);
        DataTable GetRequireds(long inquiryId);
        DataTable GetQuotationItems(long quotationId);
        DataTable GetTask(long taskId);
        string GetDelieryWayName(int delieryWayId);
        string GetSupplierName(string userName);
        long AddQuotation(long inquiryId, long taskId, string owner, string supplierName, int delieryWayId, string delieryWayName, int invoiceTypeId, System.DateTime quotationDate);
        void AddQuotationItem(long quotationId, Com.ZenmeTro.Service.ViewModels.ItemsOfQuotationContractViewModel item);
        void SetTaskQuoted(long taskId, long inquiryId);
        void CancelTask(long taskId, string owner);
    }
}
