namespace Com.ZenmeTro.Supplier.Management.SupplierManagement
{
    /// <summary>
    /// 供应商管理
    /// </summary>
    public class SupplierManagement
    {
    }
}
