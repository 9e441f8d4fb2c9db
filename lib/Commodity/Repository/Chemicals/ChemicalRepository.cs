using System.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Repository;

namespace Com.ZenmeTro.Commodity.Repository.Chemicals
{
    public class ChemicalRepository : IChemicalRepository
    {
        /// <summary>
        /// 按语言取产品名: 中文 ProdCName, 日文 ProdJPName, 其他 ProdEName
        /// </summary>
        private const string NameColumn = "CASE @Language WHEN 'zh-cn' THEN p.ProdCName WHEN 'ja-jp' THEN COALESCE(p.ProdJPName, p.ProdEName) ELSE p.ProdEName END AS Name";

        public DataSet GetNewChemicals(string language, int skip, int take)
        {
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.InputTime FROM chembook.dbo.ChemBookProduct p ORDER BY p.InputTime DESC, p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct p",
                "@Language", language, "@Skip", skip, "@Take", take);
        }

        public DataSet GetGeneralChemicals(string language, int skip, int take)
        {
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF FROM chembook.dbo.ChemBookProduct p WHERE p.IsGeneral=1 ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct p WHERE p.IsGeneral=1",
                "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// CAS索引下的产品: CAS号以索引前缀开头
        /// </summary>
        public DataSet GetChemicalsByCasIndex(int indexId, string language, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookProduct p JOIN chembook.dbo.CasIndex i ON i.IndexID=@IndexID AND i.Type='C' AND p.CAS LIKE CONCAT(i.Prefix, '%')";
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF" + from + " ORDER BY p.CAS, p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@IndexID", indexId, "@Language", language, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// 供应商的产品
        /// </summary>
        public DataSet GetChemicalsBySupplier(int supplierId, string language, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber IN (SELECT s.CBNumber FROM chembook.dbo.SupplierProduct s WHERE s.CBSID=@CBSID)";
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF" + from + " ORDER BY p.CBNumber OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@CBSID", supplierId, "@Language", language, "@Skip", skip, "@Take", take);
        }

        public DataTable GetChemical(string cbNumber, string language)
        {
            return SqlQuery.Query("SELECT p.CBNumber, " + NameColumn + ", p.CAS, p.MF FROM chembook.dbo.ChemBookProduct p WHERE p.CBNumber=@CBNumber",
                "@CBNumber", cbNumber, "@Language", language).Tables[0];
        }

        /// <summary>
        /// 供应商索引下的供应商: 英文名以索引前缀开头
        /// </summary>
        public DataSet GetProductSuppliers(int indexId, int skip, int take)
        {
            const string from = " FROM chembook.dbo.ChemBookSupplier s JOIN chembook.dbo.CasIndex i ON i.IndexID=@IndexID AND i.Type='S' AND s.SupplierEName LIKE CONCAT(i.Prefix, '%')";
            return SqlQuery.Query("SELECT s.*" + from + " ORDER BY s.SupplierEName OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY;"
                + " SELECT COUNT(*)" + from,
                "@IndexID", indexId, "@Skip", skip, "@Take", take);
        }

        public DataTable GetSupplier(int supplierId)
        {
            return SqlQuery.Query("SELECT s.* FROM chembook.dbo.ChemBookSupplier s WHERE s.CBSID=@CBSID", "@CBSID", supplierId).Tables[0];
        }

        public string GetReWriteUrl(string id)
        {
            DataTable dt = SqlQuery.Query("SELECT Url FROM chembook.dbo.ReWriteUrl WHERE ID=@ID", "@ID", id).Tables[0];
            return dt.Rows.Count > 0 ? dt.Rows[0]["Url"].ToString() : null;
        }
    }
}
