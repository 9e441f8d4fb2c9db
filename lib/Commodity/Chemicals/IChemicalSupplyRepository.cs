using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalSupplyRepository
    {
        DataSet GetChemicalsForSupply(int start, int pageSize);
        DataTable GetChemicalSupply(int id);
        DataTable GetRelatedChemicalsForSupply(int id);
        DataTable GetChemicalsSupplysForSupplier(int supplierId);
    }
}
