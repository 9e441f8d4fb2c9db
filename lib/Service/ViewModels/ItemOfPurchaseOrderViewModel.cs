/*
 * One supplier purchase-order line: customer, product and CAS, a float amount with unit id and
 * name, an int count, a decimal price, an int delivery status, and the creation date as a string.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商采购单明细（发货用）
    /// </summary>
    public class ItemOfPurchaseOrderViewModel
    {
        public long Id { get; set; }
        public string Customer { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public float Number { get; set; }
        public long UnitId { get; set; }
        public string UnitName { get; set; }
        public int Qty { get; set; }
        public decimal Price { get; set; }
        public int DeliveryStatus { get; set; }
        public string CreateDate { get; set; }
    }
}
