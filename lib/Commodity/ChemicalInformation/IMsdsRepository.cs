using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IMsdsRepository
    {
        DataTable GetGHS(string cbnumber);
        DataTable GetGHSPHCode(string cbnumber, string codeType);
    }
}
