/*
 * Filled by SupplierService.GetDistributionAreaForSupplier, with Count taken from the
 * SupplierCount column.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商所在地区及数目
    /// </summary>
    public class DistributionAreaForSupplierViewModel
    {
        public int ProvId { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
    }
}
