using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalRepository
    {
        bool VerifyIP(string ip);
        DataTable GetPrecisionChemicalForSearch(string keyWord);
        DataTable TotalChemicalResources(string cbnumber);
    }
}
