using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation.Repository
{
    public class ChemialCatalogRepository : IChemialCatalogRepository
    {
        /// <summary>
        /// 某节点下的子目录（Type F 中文，E 英文）
        /// </summary>
        public DataTable GetChemicalCatalogs(int parentId, string type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetStoredProcCommand("LP_MT_ChemBookProductMainClassUnicode_ByParentMCID"))
            {
                db.AddInParameter(cmd, "@ParentMCID", DbType.Int32, parentId);
                db.AddInParameter(cmd, "@Type", DbType.String, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    


        public DataTable GetChemicalCatalogNode(int id)
        {
            return Com.ZenmeTro.Infrastructure.Repository.DbQuery.Table("SELECT MCID, ParentMCID, MCName, Type, Compare_TEXT FROM chembook.dbo.ChemBookProductMainClassUnicode WHERE MCID=@MCID", "@MCID", id);
        }

        /// <summary>
        /// 含该化学品（叶子 Compare_TEXT）的目录节点
        /// </summary>
        public DataTable GetChemicalCatalogsOfProduct(string cbnumber, string type)
        {
            return Com.ZenmeTro.Infrastructure.Repository.DbQuery.Table("SELECT c.MCID, c.ParentMCID, c.MCName, c.Type, c.Compare_TEXT FROM chembook.dbo.ChemBookProductMainClassUnicode l " +
                "JOIN chembook.dbo.ChemBookProductMainClassUnicode c ON c.MCID=l.ParentMCID WHERE l.Compare_TEXT=@CBNumber AND l.Type=@Type ORDER BY c.Sort, c.MCID", "@CBNumber", cbnumber, "@Type", type);
        }
}
}
