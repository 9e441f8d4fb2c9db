/*
 * Passes a CAS number and product name to the repository to look up a CB number and returns its
 * string unchanged; no mapping or checks happen here.
 */
using Com.ZenmeTro.Product;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ProductCbnumberService : IProductCbnumberService
    {
        private readonly IProductCbnumberRepository _productCbnumberRepository;

        public ProductCbnumberService(IProductCbnumberRepository productCbnumberRepository)
        {
            this._productCbnumberRepository = productCbnumberRepository;
        }

        public string GetCBNumber(string cas, string productName)
        {
            return this._productCbnumberRepository.GetCBNumber(cas, productName);
        }
    }
}
