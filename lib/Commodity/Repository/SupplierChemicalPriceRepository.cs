using Com.ZenmeTro.Commodity.ChemicalPrice;

namespace Com.ZenmeTro.Commodity.Repository
{
    public class SupplierChemicalPriceRepository : ISupplierChemicalPriceRepository
    {
    

        public System.Data.DataTable GetSupplierChemicalPrices(string cas)
        {
            return Com.ZenmeTro.Infrastructure.Repository.DbQuery.Table("SELECT c.Id, c.CBNumber, c.ProdName, c.Purity, c.Package, c.Price, c.UpdateTime, s.SupplierCName, s.SupplierEName FROM chembook.dbo.SupplierChemicalPrice c " +
                "JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=c.CBSID WHERE c.CAS=@CAS AND c.ShowType='CN' ORDER BY c.Price", "@CAS", cas);
        }
}
}
