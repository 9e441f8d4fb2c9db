/*
 * Looks up drug manual entries by nameKey and the int is2005.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalDrugsManualRepository
    {
        DataTable GetChemicalDrugsManual(string nameKey, int is2005);
    }
}
