/*
 * Pairs one inquiry with one quotation. Inquiry, product, delivery type and both parties' user
 * names are flattened into ids and strings, and the quotation's lines sit in QuatationItems.
 * SaleOrderTemplateViewModel.Inquirys holds a list of these, and QuatationItems stays null until
 * it is assigned.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 下单模板中的询单
    /// </summary>
    public class InquiryAndQuatationViewModel
    {
        public long InquiryId { get; set; }
        public long QuatationId { get; set; }
        public string Cas { get; set; }
        public string ProductName { get; set; }
        public int DeliveryTypeId { get; set; }
        public string DeliveryTypeName { get; set; }
        public string SupplierName { get; set; }
        public string UserNameOfInquirey { get; set; }
        public string UserNameOfSupplierName { get; set; }
        public string Requireds { get; set; }
        public int InquiryType { get; set; }
        public List<QuatationItemOfInquiryViewModel> QuatationItems { get; set; }
    }
}
