using Com.ZenmeTro.EnterPrise.BasicInformation;

namespace Com.ZenmeTro.EnterPrise.Repository
{
    public class SupplierModelRepository : ISupplierModelRepository
    {
    

        public System.Data.DataTable GetSuppliersOfProduct(string cbnumber, int proviceId)
        {
            return Com.ZenmeTro.Infrastructure.Repository.DbQuery.Table("SELECT s.CBSID, s.SupplierCName, s.SupplierEName, s.SCNationality, s.SNationality, s.Tel, s.Fax, s.Email, s.URL, s.URLCN FROM chembook.dbo.ChemBookSupplierProduct p " +
                "JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=p.CBSID WHERE p.CBNumber=@CBNumber AND s.ProviceId=@ProviceId ORDER BY s.HWOrderValue DESC, s.CBSID", "@CBNumber", cbnumber, "@ProviceId", proviceId);
        }
}
}
