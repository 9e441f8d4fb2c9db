/*
 * Reads one chemical dictionary entry and the other entries in its category.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemicalDictionaryModelRepository
    {
        DataTable GetChemicalDictionary(int id);
        DataTable GetChemicalDictionarys(int id);
    }
}
