/*
 * Declares a lookup that returns a number string for a given cas value and product name.
 */
namespace Com.ZenmeTro.Product
{
    public interface IProductCbnumberRepository
    {
        string GetCBNumber(string cas, string productName);
    }
}
