/*
 * Looks up and adds product records per owner, matched by CAS or name.
 */
using System.Data;

namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IResourceOfProductRepository
    {
        DataTable GetResourceOfProducts(string owner, string cas, string productName);
        void AddResourceOfProduct(string owner, string productName, string cas, string cbNumber);
    }
}
