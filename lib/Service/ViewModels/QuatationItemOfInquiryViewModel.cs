/*
 * One quotation line: decimal Price and DisCountPrice, a currency string beside a separate
 * Currenct flag, delivery days, stock and tax flags, amount and count, and package text plus a
 * unit object. CouponItems holds the customer's coupons and starts null.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 下单模板中的报价明细
    /// </summary>
    public class QuatationItemOfInquiryViewModel
    {
        public long Id { get; set; }
        public bool Currenct { get; set; }
        public string Currency { get; set; }
        public int DeliveryDay { get; set; }
        public bool IsStock { get; set; }
        public bool IsTax { get; set; }
        public float Number { get; set; }
        public string PackAge { get; set; }
        public decimal Price { get; set; }
        public decimal DisCountPrice { get; set; }
        public string Purity { get; set; }
        public int Qty { get; set; }
        public PackAgeUnitOfInquiryProductViewModel PackAgeUnitOfInquiryProduct { get; set; }
        public List<MarketingCouponForCustomerViewModel> CouponItems { get; set; }
    }
}
