using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalRepository
    {
        DataTable GetChemical(string cbnumber);
        DataTable GetChemicals(string cbnumber, string symbolType);
        DataTable GetGovermentforbidProductNum(string cbnumber);
        string GetIPType(string ip);
        string GetCompanyAuthenticationID(string userName);
    }
}
