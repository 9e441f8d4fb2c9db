namespace Com.ZenmeTro.Commodity.ChemicalPrice
{
    public interface ISupplierChemicalPriceRepository
    {
    

        System.Data.DataTable GetSupplierChemicalPrices(string cas);
}
}
