using Com.ZenmeTro.Commodity.ChemicalPrice;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalPrice
{
    public class ChemicalQuoteRepository : IChemicalQuoteRepository
    {
    }
}
