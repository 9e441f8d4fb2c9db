using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IMsdsRepository
    {
        DataSet GetChemicalsForMsds(string msdsLanguage, int skip, int take);
        DataTable GetMsds(string cbNumber, string msdsLanguage);
    }
}
