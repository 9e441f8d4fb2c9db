namespace Com.ZenmeTro.Product.Repository
{
    public class ProductSearch
    {
    }
}
