/*
 * One entry of InquiryContractViewModel.QuotationContract: owner, quoting supplier name, a direct
 * supplier name with its IsDirectSalesSupply flag, the nested delivery way, and the quoted lines
 * in Items.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 报价合同
    /// </summary>
    public class QuotationContractViewModel
    {
        public long Id { get; set; }
        public string Owner { get; set; }
        public string SupplierNameOfQuatation { get; set; }
        public string DirectSupplierName { get; set; }
        public bool IsDirectSalesSupply { get; set; }
        public DelieryWayOfInquiryViewModel DelieryWay { get; set; }
        public List<ItemsOfQuotationContractViewModel> Items { get; set; }
    }
}
