using Com.ZenmeTro.Commodity.ChemicalPrice;

namespace Com.ZenmeTro.Commodity.Repository
{
    public class SupplierChemicalPriceRepository : ISupplierChemicalPriceRepository
    {
    }
}
