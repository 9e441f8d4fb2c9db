/*
 * Serves a supplier's inquiry tasks and quotations, either mapping repository DataTables into view
 * models or passing DataSets straight through. Task lists use a one-based page that Skip turns
 * into a row offset. Each mapped row triggers one more repository call for its required quantities
 * or quotation prices, so a page costs one query plus one per row. GetInquirysOfSupplier turns
 * status and date-range words into the state code and start date that the inquiry repository
 * takes. AddQuotationContract checks the task before writing, then stores the quotation, its items
 * and the quoted state in that order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class TaskOfInquiryService : ITaskOfInquiryService
    {
        private readonly IInquiryManagerRepository _inquiryManagerRepository;
        private readonly ITaskOfInquiryContractRepository _taskOfInquiryContractRepository;
        private readonly IQuotationContractOfInquiryTaskRepository _quotationContractOfInquiryTaskRepository;

        public TaskOfInquiryService(IInquiryManagerRepository inquiryManagerRepository, ITaskOfInquiryContractRepository taskOfInquiryContractRepository, IQuotationContractOfInquiryTaskRepository quotationContractOfInquiryTaskRepository)
        {
            this._inquiryManagerRepository = inquiryManagerRepository;
            this._taskOfInquiryContractRepository = taskOfInquiryContractRepository;
            this._quotationContractOfInquiryTaskRepository = quotationContractOfInquiryTaskRepository;
        }

        /// <summary>
        /// One-based: page 3 with pageSize 10 skips 20 rows, and page 0 or a negative page counts
        /// as page 1 and skips none. SupplierService.GetSuppliers counts pages from 0 instead.
        /// </summary>
        private static int Skip(int page, int pageSize)
        {
            return (page < 1 ? 0 : page - 1) * pageSize;
        }

        public IEnumerable<TaskOfWaitQuatationViewModel> GetTaskOfWaitQuatation(string userName, PagerSetting pager)
        {
            return GetTaskOfWaitQuatation(userName, "", pager);
        }

        public IEnumerable<TaskOfWaitQuatationViewModel> GetTaskOfWaitQuatation(string userName, string cas, PagerSetting pager)
        {
            // The list path passes 0 as the task id, while the single-task overload below passes
            // an id with an empty user and CAS.
            return this._taskOfInquiryContractRepository.GetTasksOfWaitQuatation(userName, cas, 0, Skip(pager.Page, pager.PageSize), pager.PageSize)
                .Rows.Cast<DataRow>().Select(ToWaitTask).ToList();
        }

        public TaskOfWaitQuatationViewModel GetTaskOfWaitQuatation(long taskId)
        {
            // Offset 0 and count 1 ask for at most one row, and FirstOrDefault returns null when
            // the task is not found.
            return this._taskOfInquiryContractRepository.GetTasksOfWaitQuatation("", "", taskId, 0, 1)
                .Rows.Cast<DataRow>().Select(ToWaitTask).FirstOrDefault();
        }

        /// <summary>
        /// Needs the instance repository because it runs one GetRequireds call per task. Each
        /// Number is joined directly to its UnitName and the results are separated by "; ": rows
        /// (5, "kg") and (1, "L") give "5kg; 1L". No rows gives an empty string.
        /// </summary>
        private TaskOfWaitQuatationViewModel ToWaitTask(DataRow r)
        {
            // Read once because it serves both as InquiryId and as the key for GetRequireds.
            long inquiryId = Convert.ToInt64(r["PurchaseHelperInquireListID"]);
            return new TaskOfWaitQuatationViewModel
            {
                Id = Convert.ToInt64(r["TaskOfInquiryID"]),
                InquiryId = inquiryId,
                ProductName = r["ProductName"].ToString(),
                Cas = r["CAS"].ToString(),
                Purity = r["Purity"].ToString(),
                Remark = r["Remark"].ToString(),
                InvoiceTypeName = r["InvoiceTypeName"].ToString(),
                CreateDate = Convert.ToDateTime(r["CreateDate"]).ToString("yyyy-MM-dd HH:mm"),
                Requireds = string.Join("; ", this._taskOfInquiryContractRepository.GetRequireds(inquiryId).Rows.Cast<DataRow>()
                    .Select(o => o["Number"] + o["UnitName"].ToString()))
            };
        }

        public IEnumerable<TaskOfQuatationViewModel> GetTaskOfQuatation(string userName, PagerSetting pager)
        {
            return GetTaskOfQuatation(userName, "", pager);
        }

        public IEnumerable<TaskOfQuatationViewModel> GetTaskOfQuatation(string userName, string cas, PagerSetting pager)
        {
            return this._taskOfInquiryContractRepository.GetTasksOfQuatation(userName, cas, Skip(pager.Page, pager.PageSize), pager.PageSize)
                .Rows.Cast<DataRow>().Select(r =>
                {
                    // Same per-row pattern as ToWaitTask: the quotation id keys a
                    // GetQuotationItems call. Its rows are formatted as number, unit, ×quantity,
                    // price and currency, so 500, g, 2, 12.5, CNY gives "500g×2 12.50 CNY". The
                    // 0.00 format takes effect only when Price is numeric.
                    long quotationId = Convert.ToInt64(r["PurchaseHelperQuotationID"]);
                    return new TaskOfQuatationViewModel
                    {
                        Id = Convert.ToInt64(r["TaskOfInquiryID"]),
                        InquiryId = Convert.ToInt64(r["PurchaseHelperInquireListID"]),
                        ProductName = r["ProductName"].ToString(),
                        Cas = r["CAS"].ToString(),
                        QuotationId = quotationId,
                        DelieryWayName = r["DelieryWayName"].ToString(),
                        InvoiceTypeName = r["InvoiceTypeName"].ToString(),
                        QuotationDate = Convert.ToDateTime(r["QuotationDate"]).ToString("yyyy-MM-dd HH:mm"),
                        Prices = string.Join("; ", this._taskOfInquiryContractRepository.GetQuotationItems(quotationId).Rows.Cast<DataRow>()
                            .Select(o => string.Format("{0}{1}×{2} {3:0.00} {4}", o["Number"], o["UnitName"], o["Qty"], o["Price"], o["Currency"])))
                    };
                }).ToList();
        }

        /// <summary>
        /// status: wait 待报价, quoted 已报价, cancel 已取消；dateScope: oneweek, onemonth, threemonth, sixmonth, 其它为全部
        /// </summary>
        private DataSet GetInquirysOfSupplier(string userName, string status, int page, int pageSize, string cas, string dateScope, bool totalrecord)
        {
            // Any status other than quoted or cancel, including wait, null or a misspelling,
            // becomes state 0.
            int state = status == "quoted" ? 1 : status == "cancel" ? 2 : 0;
            // Ranges count back from the local clock at call time. An unrecognised dateScope gives
            // DateTime.MinValue plus 1900 years, 1 January 1901, as the start date.
            DateTime from = dateScope == "oneweek" ? DateTime.Now.AddDays(-7) : dateScope == "onemonth" ? DateTime.Now.AddMonths(-1)
                : dateScope == "threemonth" ? DateTime.Now.AddMonths(-3) : dateScope == "sixmonth" ? DateTime.Now.AddMonths(-6) : DateTime.MinValue.AddYears(1900);
            return this._inquiryManagerRepository.GetInquirysOfSupplier(userName, state, cas, from, Skip(page, pageSize), pageSize, totalrecord);
        }

        public DataSet GetSendInquirys(string userName, string status, int page, int pageSize, string dateScope)
        {
            // The GetSendInquirys variants pass totalrecord true and the GetQuotation variants
            // pass false; otherwise all four run the same query.
            return GetInquirysOfSupplier(userName, status, page, pageSize, "", dateScope, true);
        }

        public DataSet GetSendInquirysByCAS(string userName, string status, int page, int pageSize, string cas, string dateScope)
        {
            return GetInquirysOfSupplier(userName, status, page, pageSize, cas, dateScope, true);
        }

        public DataSet GetQuotation(string userName, string status, int page, int pageSize, string dateScope)
        {
            return GetInquirysOfSupplier(userName, status, page, pageSize, "", dateScope, false);
        }

        public DataSet GetQuotationByCAS(string userName, string status, int page, int pageSize, string cas, string dateScope)
        {
            return GetInquirysOfSupplier(userName, status, page, pageSize, cas, dateScope, false);
        }

        public void CancelTaskOfInquiry(long taskId, string userName)
        {
            this._taskOfInquiryContractRepository.CancelTask(taskId, userName);
        }

        public void CancelInquiry(string inquiryNo, string reason, string note, string userName)
        {
            this._inquiryManagerRepository.CancelInquiry(inquiryNo, reason, note, userName);
        }

        public void SupplierCancelQuote(string inquiryNo, string reason, string note, string ification)
        {
            this._inquiryManagerRepository.SupplierCancelQuote(inquiryNo, reason, note, ification);
        }

        public DataTable GetCurrency()
        {
            return this._inquiryManagerRepository.GetCurrency();
        }

        public DataSet GetQuotation_Global(long inquiryListId, string userName)
        {
            return this._inquiryManagerRepository.GetQuotation_Global(inquiryListId, userName);
        }

        public DataSet GetQuotationSupplierInfo(long inquiryListId, string ification)
        {
            return this._inquiryManagerRepository.GetQuotationSupplierInfo(inquiryListId, ification);
        }

        /// <summary>
        /// 供应商对自己待报价的任务报价：存报价及明细，任务与询价单转为已报价
        /// </summary>
        public void AddQuotationContract(QuotationContractOfInquiryTaskViewModel quotation, string userName)
        {
            // Loaded first because both the ownership check and the inquiry id come from this row.
            DataTable task = this._taskOfInquiryContractRepository.GetTask(quotation.Taskid);
            // A missing task, one owned by another user (ordinal, case-sensitive comparison) or
            // one whose TaskStatus is not 0 all get the same exception.
            if (task.Rows.Count == 0 || task.Rows[0]["Owner"].ToString() != userName || Convert.ToInt32(task.Rows[0]["TaskStatus"]) != 0)
            {
                throw new InvalidOperationException("没有该待报价的询价任务：" + quotation.Taskid);
            }
            // Throws NullReferenceException if quotation.DelieryWay is null. The name is stored
            // with the quotation, so an empty or null lookup stops the method before anything is
            // written.
            string delieryWayName = this._taskOfInquiryContractRepository.GetDelieryWayName(quotation.DelieryWay.Id);
            if (string.IsNullOrEmpty(delieryWayName))
            {
                throw new InvalidOperationException("没有该配送方式：" + quotation.DelieryWay.Id);
            }
            long inquiryId = Convert.ToInt64(task.Rows[0]["PurchaseHelperInquireListID"]);
            // The supplier name is looked up from userName and stored with the ids, and the
            // returned id links each item to this quotation.
            long quotationId = this._taskOfInquiryContractRepository.AddQuotation(inquiryId, quotation.Taskid, userName, this._taskOfInquiryContractRepository.GetSupplierName(userName),
                quotation.DelieryWay.Id, delieryWayName, quotation.InvoiceTypeOfInquiry.Id, quotation.QuotationDate);
            // A null Items collection throws here, after the quotation row has already been added.
            foreach (ItemsOfQuotationContractViewModel item in quotation.Items)
            {
                this._taskOfInquiryContractRepository.AddQuotationItem(quotationId, item);
            }
            // Runs last, after every item is stored. If an item insert throws, this call is not
            // reached and this method does not mark the task quoted.
            this._taskOfInquiryContractRepository.SetTaskQuoted(quotation.Taskid, inquiryId);
        }
    }
}
