using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询单合同（询单及其报价）
    /// </summary>
    public class InquiryContractViewModel
    {
        public long Id { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public string Owner { get; set; }
        public long BrandId { get; set; }
        public long BrandProductPackageId { get; set; }
        public int InquiryType { get; set; }
        public DateTime InquiryDate { get; set; }
        public string ReceiveAddress { get; set; }
        public string PersonOfInquiry { get; set; }
        public List<ItemOfInquiryContractViewModel> Items { get; set; }
        public List<QuotationContractViewModel> QuotationContract { get; set; }
    }
}
