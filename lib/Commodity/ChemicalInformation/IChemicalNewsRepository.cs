namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemicalNewsRepository
    {
    }
}
