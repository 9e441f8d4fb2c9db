/*
 * Product listing row with int Id and SupplyNumber, text product and supplier fields, a DateTime
 * InputTime, and a RecordCount carried on each row. It has no logic.
 */
using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商免费发布的产品
    /// </summary>
    public class FreeProductViewModel
    {
        public int Id { get; set; }
        public string CBNumber { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public int SupplyNumber { get; set; }
        public string SupplierName { get; set; }
        public string Area { get; set; }
        public DateTime InputTime { get; set; }
        public int RecordCount { get; set; }
    }
}
