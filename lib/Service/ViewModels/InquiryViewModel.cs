/*
 * Collects the fields submitted for a new inquiry: product identity, purity, city, invoice type,
 * contact visibility, source and price data, and the requested quantities in Items. Some ids are
 * strings (NationalityID, BrandId, BrandProductPackAgeId, OriginalId), while others are ints.
 */
using System;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询价（提交）
    /// </summary>
    public class InquiryViewModel
    {
        public InquiryViewModel()
        {
            // Items starts as an empty list, so Add calls work without a null check; the other
            // collection properties in these view models start null.
            this.Items = new List<InquiryItemViewModel>();
        }

        public string InquiryOperator { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public string CBNumber { get; set; }
        public string Purity { get; set; }
        public int PurityId { get; set; }
        public string Remark { get; set; }
        public int CityId { get; set; }
        public int InvoiceTypeId { get; set; }
        public bool PublishContact { get; set; }
        public string NationalityID { get; set; }
        public string UISource { get; set; }
        public string UserCode { get; set; }
        public int Qty { get; set; }
        public string Price { get; set; }
        public int SourceType { get; set; }
        public float Deposit { get; set; }
        public string OriginalId { get; set; }
        public string BrandId { get; set; }
        public string BrandProductPackAgeId { get; set; }
        public IList<InquiryItemViewModel> Items { get; set; }
    }
}
