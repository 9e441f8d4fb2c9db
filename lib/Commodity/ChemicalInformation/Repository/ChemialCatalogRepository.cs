/*
 * Reads the product catalog tree in chembook.dbo.ChemBookProductMainClassUnicode, where rows link
 * to their parent through ParentMCID and a leaf's Compare_TEXT holds a product's CBNumber.
 * Children come from a stored procedure and single nodes and pages of products from
 * SqlQuery.Query. Reverse lookups join the leaf for a product to its parent row to find the
 * catalogs containing it. The methods share no state and each returns raw rows.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Infrastructure.Repository;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation.Repository
{
    public class ChemialCatalogRepository : IChemialCatalogRepository
    {
        /// <summary>
        /// 子目录, type: F 中文, E 英文, J 日文
        /// </summary>
        public DataTable GetChildren(int parentId, string type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Both arguments are passed to the stored procedure by name, and only its first result
            // table is returned.
            using (DbCommand cmd = db.GetStoredProcCommand("LP_MT_ChemBookProductMainClassUnicode_ByParentMCID"))
            {
                db.AddInParameter(cmd, "@ParentMCID", DbType.Int32, parentId);
                db.AddInParameter(cmd, "@Type", DbType.String, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetNode(int id)
        {
            // Runs the same query as GetChemicalCatalogNode, so both return the same rows for an
            // id.
            return SqlQuery.Query("SELECT MCID, ParentMCID, MCName, Type, Compare_TEXT FROM chembook.dbo.ChemBookProductMainClassUnicode WHERE MCID=@MCID", "@MCID", id).Tables[0];
        }

        /// <summary>
        /// 目录下叶子节点(Compare_TEXT 为CB号)对应的产品, 分页: 行, 总数
        /// </summary>
        public DataSet GetChemicals(int parentId, string language, int skip, int take)
        {
            // Both statements reuse this FROM and WHERE, so the total counts exactly the rows
            // being paged. The first result is the page and the second the total.
            const string from = " FROM chembook.dbo.ChemBookProductMainClassUnicode c JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=c.Compare_TEXT WHERE c.ParentMCID=@ParentMCID";
            // Name depends on @Language: 'zh-cn' gives ProdCName, 'ja-jp' gives ProdJPName or
            // ProdEName when that is null, and any other value gives ProdEName. For example, skip
            // 20 and take 10 returns rows 21 to 30 in Sort, MCID order. take must be at least 1.
            return SqlQuery.Query("SELECT p.CBNumber, CASE @Language WHEN 'zh-cn' THEN p.ProdCName WHEN 'ja-jp' THEN COALESCE(p.ProdJPName, p.ProdEName) ELSE p.ProdEName END AS Name, p.CAS, p.MF"
                + from + " ORDER BY c.Sort, c.MCID OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*)" + from,
                "@ParentMCID", parentId, "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// 中文目录(Type F)中收录该产品的分类
        /// </summary>
        public DataTable GetChemicalCatalogCN(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Each leaf whose Compare_TEXT is the CBNumber is joined to its parent, so the result
            // lists parent categories with one row per matching leaf. Type 'F' is fixed here,
            // whereas GetChemicalCatalogsOfProduct takes the type as an argument and returns more
            // columns.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT p.MCID, p.MCName FROM chembook.dbo.ChemBookProductMainClassUnicode c JOIN chembook.dbo.ChemBookProductMainClassUnicode p ON p.MCID = c.ParentMCID WHERE c.Compare_TEXT = @CBNumber AND c.Type = 'F' ORDER BY p.Sort, p.MCID"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }


        public DataTable GetChemicalCatalogNode(int id)
        {
            return SqlQuery.Query("SELECT MCID, ParentMCID, MCName, Type, Compare_TEXT FROM chembook.dbo.ChemBookProductMainClassUnicode WHERE MCID=@MCID", "@MCID", id).Tables[0];
        }

        /// <summary>
        /// 含该化学品（叶子 Compare_TEXT）的目录节点
        /// </summary>
        public DataTable GetChemicalCatalogsOfProduct(string cbnumber, string type)
        {
            // l is the leaf holding the CBNumber and c is its parent. A product listed under
            // several parents yields one row per parent, ordered by the parent's Sort, then MCID.
            return SqlQuery.Query("SELECT c.MCID, c.ParentMCID, c.MCName, c.Type, c.Compare_TEXT FROM chembook.dbo.ChemBookProductMainClassUnicode l " +
                "JOIN chembook.dbo.ChemBookProductMainClassUnicode c ON c.MCID=l.ParentMCID WHERE l.Compare_TEXT=@CBNumber AND l.Type=@Type ORDER BY c.Sort, c.MCID", "@CBNumber", cbnumber, "@Type", type).Tables[0];
        }
    }
}
