namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IResourceOfProductRepository
    {
    }
}
