namespace Com.ZenmeTro.Commodity.Chemicals
{
    public interface IChemicalSupplyRepository
    {
    }
}
