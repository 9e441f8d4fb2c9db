using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalSupplyRepository : IChemicalSupplyRepository
    {
        /// <summary>
        /// 最新供应信息：T0 一页记录，T1 总数
        /// </summary>
        public DataSet GetChemicalsForSupply(string language, int skip, int take)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(
                "SELECT s.Id, s.CBNumber, s.ProductName, s.Cas, s.CBSID, CASE WHEN @Language='zh-cn' THEN p.SupplierCName ELSE p.SupplierEName END AS SupplierName, s.InputTime " +
                "FROM chembook.dbo.ChemicalSupply s JOIN chembook.dbo.ChemBookSupplier p ON p.CBSID=s.CBSID WHERE s.Language=@Language " +
                "ORDER BY s.InputTime DESC, s.Id DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; " +
                "SELECT COUNT(*) FROM chembook.dbo.ChemicalSupply WHERE Language=@Language"))
            {
                db.AddInParameter(cmd, "@Language", DbType.String, language);
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                return db.ExecuteDataSet(cmd);
            }
        }
    }
}
