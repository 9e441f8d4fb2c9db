/*
 * Reads supplier prices and product details by cas or cbnumber: prices by priceType, reagent
 * prices a page at a time, properties, related products, suppliers, a description, and a cbnumber
 * found by product name.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalPrice
{
    public interface ISupplierChemicalPriceRepository
    {
        DataTable GetSupplierChemicalPrices(string cas, string priceType, string language);
        DataTable GetProductPrices(string cbnumber, string priceType);
        /// <summary>
        /// Paged by start and pageSize rather than skip and take.
        /// </summary>
        DataTable GetProductReagentPrice(string cbnumber, string priceType, int start, int pageSize);
        string GetProductCBNumberByName(string name);
        DataTable GetProductProperty(string cbnumber, string type);
        DataTable GetProductPropertyByCas(string cas, string type);
        DataTable GetRelatedProduct(string cbnumber);
        DataTable GetProductRelatedProduct(string cbnumber);
        DataTable GetProductSuppliersByCBNumber(string cbnumber);
        string GetProductDescriptionInfo(string cbnumber, string language);
    }
}
