/*
 * Reads the hot keyword list for one language.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IHotKeyWordRepository
    {
        DataTable GetHotKeyWords(string language);
    }
}
