/*
 * Reads the index list for a given type code.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface ICasIndexRepository
    {
        DataTable GetIndexs(string type);
    }
}
