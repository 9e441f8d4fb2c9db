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
    }
}
