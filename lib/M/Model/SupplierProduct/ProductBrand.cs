namespace Com.ZenmeTro.M.Model.SupplierProduct
{
    public class ProductBrand
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
