/*
 * An inquiry summary with product, purity, requirement and remark strings and a DateTime. Unlike
 * InquiryOfQuatationViewModel, it has no quotation list.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 待报价的询单
    /// </summary>
    public class InquiryOfWaitQuationViewModel
    {
        public long Id { get; set; }
        public string Cas { get; set; }
        public string ProductName { get; set; }
        public string Purity { get; set; }
        public string Requireds { get; set; }
        public string Remark { get; set; }
        public DateTime InquiryDate { get; set; }
    }
}
