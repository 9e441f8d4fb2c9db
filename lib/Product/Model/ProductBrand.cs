/*
 * Brand id and name attached to a product. The direct-sales search fills both from the package
 * row.
 */
namespace Com.ZenmeTro.Product.Model
{
    public class ProductBrand
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }
}
