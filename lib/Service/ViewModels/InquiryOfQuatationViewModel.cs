/*
 * An inquiry summary whose Items list holds one QuatationOfInquiryViewModel per quotation. Items
 * starts null, and Requireds is a single string.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 已报价的询单
    /// </summary>
    public class InquiryOfQuatationViewModel
    {
        public long Id { get; set; }
        public string Cas { get; set; }
        public string ProductName { get; set; }
        public string Requireds { get; set; }
        public DateTime InquiryDate { get; set; }
        public List<QuatationOfInquiryViewModel> Items { get; set; }
    }
}
