/*
 * Reads chemical quotes for a cbnumber or by id.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalPrice
{
    public interface IChemicalQuoteRepository
    {
        DataTable GetChemicalQuotes(string cbnumber);
        DataTable GetChemicalQuote(int id);
    }
}
