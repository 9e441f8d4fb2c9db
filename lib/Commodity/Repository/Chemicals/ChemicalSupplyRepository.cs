using System.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalSupplyRepository : IChemicalSupplyRepository
    {
        /// <summary>
        /// 某供应商供应的某产品
        /// </summary>
        public DataTable GetSupplierProducts(string cbNumber, int supplierId)
        {
            return SqlQuery.Query("SELECT ProductID, CBNumber, CAS, ProdEName, Purity FROM chembook.dbo.SupplierProduct WHERE CBNumber=@CBNumber AND CBSID=@CBSID ORDER BY ProductID",
                "@CBNumber", cbNumber, "@CBSID", supplierId).Tables[0];
        }

        /// <summary>
        /// 目录下各产品的供应
        /// </summary>
        public DataTable GetCatalogSupplierProducts(int catalogId)
        {
            return SqlQuery.Query("SELECT s.ProductID, s.CBNumber, s.CAS, s.ProdEName, s.Purity FROM chembook.dbo.SupplierProduct s"
                + " JOIN chembook.dbo.ChemBookProductMainClassUnicode c ON c.Compare_TEXT=s.CBNumber WHERE c.ParentMCID=@ParentMCID ORDER BY s.ProductID",
                "@ParentMCID", catalogId).Tables[0];
        }
    }
}
