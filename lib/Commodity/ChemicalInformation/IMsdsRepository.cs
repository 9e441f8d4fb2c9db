using System.Data;
namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IMsdsRepository
    {
    

        DataTable GetMsdsTitles(string cbnumber, string language);
        DataTable GetGHS(string cbnumber);
        DataTable GetGHSPHCode(string cbnumber, string codeType);
}
}
