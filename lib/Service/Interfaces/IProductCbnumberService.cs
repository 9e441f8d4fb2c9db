/*
 * Declares one lookup that takes a cas string and a product name and returns a string.
 */
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IProductCbnumberService
    {
        string GetCBNumber(string cas, string productName);
    }
}
