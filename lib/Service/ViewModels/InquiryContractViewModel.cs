using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询单合同
    /// </summary>
    public class InquiryContractViewModel
    {
        public DateTime InquiryDate { get; set; }
        public string Remark { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public string NumberOfInquiry { get; set; }
    }
}
