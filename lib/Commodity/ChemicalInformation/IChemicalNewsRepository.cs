using System.Data;
namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemicalNewsRepository
    {
    

        DataTable GetChemicalNews(string cbnumber);
        DataTable GetXBCPID(string newId);

        DataSet ProductIsMainProduct(string cbnumber);
}
}
