using System.Data;

namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalSupplyRepository
    {
        DataSet GetChemicalsForSupply(string language, int skip, int take);
    }
}
