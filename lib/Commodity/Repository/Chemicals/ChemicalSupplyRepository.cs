using Com.ZenmeTro.Commodity.Chemicals;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalSupplyRepository : IChemicalSupplyRepository
    {
    }
}
