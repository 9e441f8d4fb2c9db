using Com.ZenmeTro.Commodity.ChemicalInformation;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalInformation
{
    public class ChemicalNewsRepository : IChemicalNewsRepository
    {
    }
}
