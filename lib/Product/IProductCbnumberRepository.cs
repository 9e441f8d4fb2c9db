namespace Com.ZenmeTro.Product
{
    public interface IProductCbnumberRepository
    {
    }
}
