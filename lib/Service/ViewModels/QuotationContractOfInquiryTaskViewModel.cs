/*
 * A supplier's quotation for one task keyed by Taskid. It nests the delivery way and invoice type
 * objects, a list of ItemsOfQuotationContractViewModel lines (which starts null), and the
 * quotation date and operator.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商对询价任务的报价
    /// </summary>
    public class QuotationContractOfInquiryTaskViewModel
    {
        public long Taskid { get; set; }
        public DelieryWayOfInquiryViewModel DelieryWay { get; set; }
        public InvoiceTypeOfInquiryViewModel InvoiceTypeOfInquiry { get; set; }
        public List<ItemsOfQuotationContractViewModel> Items { get; set; }
        public DateTime QuotationDate { get; set; }
        public string QuotationOperater { get; set; }
    }
}
