using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalRepository : IChemicalRepository
    {
        private DataSet Query(string sql, params object[] nameValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                for (int i = 0; i < nameValues.Length; i += 2)
                {
                    db.AddInParameter(cmd, (string)nameValues[i], nameValues[i + 1] is int ? DbType.Int32 : DbType.String, nameValues[i + 1]);
                }
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 最新化学品：T0 一页记录，T1 总数
        /// </summary>
        public DataSet GetNewChemicals(int skip, int take)
        {
            return Query("SELECT CBNumber, ProdCName, ProdEName, CAS, InputTime FROM chembook.dbo.ChemBookProduct " +
                "ORDER BY InputTime DESC, CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct",
                "@Skip", skip, "@Take", take);
        }

        public DataTable GetInquiryList()
        {
            return Query("SELECT TOP 10 InquiryID, CBNumber, ProductName, CAS, Quantity, Country, InputTime FROM chembook.dbo.ProductInquiry ORDER BY InputTime DESC, InquiryID DESC").Tables[0];
        }

        /// <summary>
        /// 带图片的供应商产品：T0 一页产品，T1 这些产品的包装价格，T2 总数
        /// </summary>
        public DataSet ImageProduct_Globa(int skip, int take)
        {
            return Query("SELECT p.ProductId, p.CBSID, p.CBNumber, p.ProdEName, p.CAS, p.Purity, p.ImgUrl FROM chembook.dbo.SupplierProduct p WHERE p.ImgUrl IS NOT NULL " +
                "ORDER BY p.ProductId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; " +
                "SELECT k.ProductId, k.Package, k.Price, k.Currency FROM chembook.dbo.SupplierProductPackage k JOIN (SELECT p.ProductId FROM chembook.dbo.SupplierProduct p WHERE p.ImgUrl IS NOT NULL " +
                "ORDER BY p.ProductId DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY) x ON x.ProductId=k.ProductId ORDER BY k.ProductId DESC, k.Price; " +
                "SELECT COUNT(*) FROM chembook.dbo.SupplierProduct WHERE ImgUrl IS NOT NULL",
                "@Skip", skip, "@Take", take);
        }
    }
}
