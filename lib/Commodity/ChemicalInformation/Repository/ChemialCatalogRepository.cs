using Com.ZenmeTro.Commodity.ChemicalInformation;

namespace Com.ZenmeTro.Commodity.ChemicalInformation.Repository
{
    public class ChemialCatalogRepository : IChemialCatalogRepository
    {
    }
}
