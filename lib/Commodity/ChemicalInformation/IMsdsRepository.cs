using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    /// <summary>
    /// Safety-data lookups: GHS data and GHS codes by codeType for a cbnumber, chemicals per MSDS
    /// language a page at a time, and MSDS content and titles.
    /// </summary>
    public interface IMsdsRepository
    {
        DataTable GetGHS(string cbnumber);
        DataTable GetGHSPHCode(string cbnumber, string codeType);
        DataSet GetChemicalsForMsds(string msdsLanguage, int skip, int take);
        DataTable GetMsds(string cbNumber, string msdsLanguage);
        DataTable GetMsdsTitles(string cbnumber, string language);
    }
}
