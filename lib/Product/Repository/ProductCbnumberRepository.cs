using Com.ZenmeTro.Product;

namespace Com.ZenmeTro.Product.Repository
{
    public class ProductCbnumberRepository : IProductCbnumberRepository
    {
    }
}
