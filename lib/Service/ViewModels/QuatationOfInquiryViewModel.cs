/*
 * One quotation inside an answered inquiry. It links back through InquiryId and QuatationId
 * alongside its own Id. BrandId and BrandProductPackageId are strings, and HasCoupon is a flag
 * rather than a coupon list. Unit and DeliveryTypeName are display strings, not nested objects.
 * InquiryOfQuatationViewModel.Items holds a list of these.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 已报价询单中的一条报价
    /// </summary>
    public class QuatationOfInquiryViewModel
    {
        public long InquiryId { get; set; }
        public long QuatationId { get; set; }
        public long Id { get; set; }
        public string SupplierName { get; set; }
        public bool IsDirectSalesSupply { get; set; }
        public string BrandId { get; set; }
        public string BrandProductPackageId { get; set; }
        public bool HasCoupon { get; set; }
        public decimal Price { get; set; }
        public string Currency { get; set; }
        public float Number { get; set; }
        public string Unit { get; set; }
        public int Qty { get; set; }
        public int DeliveryDay { get; set; }
        public bool IsTax { get; set; }
        public bool IsStock { get; set; }
        public string Purity { get; set; }
        public string DeliveryTypeName { get; set; }
        public DateTime QuotationDate { get; set; }
    }
}
