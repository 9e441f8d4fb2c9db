/*
 * Inputs for drafting a sale order for one user: the selling company and a single Invoice and
 * InvoiceType. It also holds lists of invoice headers, recipient addresses, and inquiries with
 * their quotations in Inquirys; every list starts null.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 由报价生成销售订单的模板
    /// </summary>
    public class SaleOrderTemplateViewModel
    {
        public string User { get; set; }
        public string SaleCompanyId { get; set; }
        public string SaleCompanyName { get; set; }
        public InvoiceViewModel Invoice { get; set; }
        public InvoiceTypeOfInquiryViewModel InvoiceType { get; set; }
        public List<InvoiceViewModel> InvoiceList { get; set; }
        public List<GoodsRecipientAddressViewModel> GoodsRecipientAddress { get; set; }
        public List<InquiryAndQuatationViewModel> Inquirys { get; set; }
    }
}
