using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class SupplierChemicalPriceService : ISupplierChemicalPriceService
    {
        private readonly ISupplierChemicalPriceRepository _supplierChemicalPriceRepository;

        public SupplierChemicalPriceService(ISupplierChemicalPriceRepository supplierChemicalPriceRepository)
        {
            this._supplierChemicalPriceRepository = supplierChemicalPriceRepository;
        }
    }
}
