/*
 * Runs the parameterized SQL behind the supplier-product searches. Every public method ends in the
 * private Query, which opens the configured default database, adds each dictionary entry as an
 * input parameter and returns the whole DataSet. InList expands lists of any length into numbered
 * parameters in one shared dictionary, so one statement can hold several lists. SearchProducts
 * returns three tables in a fixed order, and ProductSearch.Search reads them by index.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Product.Repository
{
    /// <summary>
    /// 产品（供应商报价）搜索的数据访问，ProductSearch / ProductSearchEN / SupplierProduct 共用。
    /// 过滤键：a 国家，b 纯度，c 包装。
    /// </summary>
    public class ProductSearchRepository
    {
        /// <summary>
        /// Filter keys in the order the option lists use. DirectSalesProductSearch reuses this
        /// array for its own keys.
        /// </summary>
        public static readonly string[] FilterKeys = { "a", "b", "c" };

        private static readonly Dictionary<string, string> FilterSql = new Dictionary<string, string>
        {
            { "a", "s.SNationality IN ({0})" },
            { "b", "p.Purity IN ({0})" },
            { "c", "EXISTS (SELECT 1 FROM chembook.dbo.SupplierProductPackage k WHERE k.ProductId=p.ProductId AND k.Package IN ({0}))" }
        };

        private static DataSet Query(string sql, IDictionary<string, object> parameters)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                foreach (var p in parameters)
                {
                    // int values are sent as Int32 and every other value, null included, as
                    // String.
                    db.AddInParameter(cmd, p.Key, p.Value is int ? DbType.Int32 : DbType.String, p.Value);
                }
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 参数列表 @prefix0,@prefix1…
        /// </summary>
        public static string InList(IDictionary<string, object> parameters, string prefix, IEnumerable<object> values)
        {
            List<string> names = new List<string>();
            foreach (object v in values)
            {
                // Names use the dictionary's current size, so they stay unique across several
                // InList calls. With two CB numbers already added, the first filter value becomes
                // @f2.
                string name = "@" + prefix + parameters.Count;
                parameters.Add(name, v);
                names.Add(name);
            }
            // An empty list gives NULL, so IN (NULL) matches nothing instead of failing to parse.
            return names.Count == 0 ? "NULL" : string.Join(",", names);
        }

        public DataSet Query(string sql, params object[] nameValues)
        {
            var parameters = new Dictionary<string, object>();
            // Names and values alternate. An odd count throws IndexOutOfRangeException, and a
            // repeated name makes Dictionary.Add throw.
            for (int i = 0; i < nameValues.Length; i += 2) parameters.Add((string)nameValues[i], nameValues[i + 1]);
            return Query(sql, parameters);
        }

        /// <summary>
        /// 标准品：CBNumber, ProdCName, ProdEName, CAS
        /// </summary>
        public DataTable GetStandardProduct(string cbnumber)
        {
            return Query("SELECT CBNumber, ProdCName, ProdEName, CAS FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@CBNumber", "@CBNumber", cbnumber).Tables[0];
        }

        /// <summary>
        /// 搜索这些CB号的产品：T0 当页 ProductId，T1 总数，T2 过滤条件可选项 (K, V, N)
        /// </summary>
        public DataSet SearchProducts(string[] cbnumbers, IDictionary<string, string[]> filters, int page, int pageSize)
        {
            var parameters = new Dictionary<string, object>();
            string from = " FROM chembook.dbo.SupplierProduct p JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=p.CBSID WHERE p.CBNumber IN (" + InList(parameters, "cb", cbnumbers) + ")";
            string where = "";
            foreach (var f in filters.Where(f => FilterSql.ContainsKey(f.Key)))
            {
                where += " AND " + string.Format(FilterSql[f.Key], InList(parameters, "f", f.Value));
            }
            // A page below 1 is treated as page 1.
            parameters.Add("@Skip", (page < 1 ? 0 : page - 1) * pageSize);
            parameters.Add("@Take", pageSize);
            // Gold suppliers come first, and ProductId breaks ties. The option counts use from
            // without the filters, so they cover every product of the CB numbers. For packages,
            // Replace inserts a join before ' WHERE ', which appears once in from, and the count
            // is of package rows per label.
            string sql = "SELECT p.ProductId" + from + where + " ORDER BY s.IsGold DESC, p.ProductId OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; " +
                "SELECT COUNT(*)" + from + where + "; " +
                "SELECT 'a' AS K, s.SNationality AS V, COUNT(*) AS N" + from + " AND s.SNationality IS NOT NULL GROUP BY s.SNationality " +
                "UNION ALL SELECT 'b', p.Purity, COUNT(*)" + from + " AND p.Purity IS NOT NULL GROUP BY p.Purity " +
                "UNION ALL SELECT 'c', k.Package, COUNT(*)" + from.Replace(" WHERE ", " JOIN chembook.dbo.SupplierProductPackage k ON k.ProductId=p.ProductId WHERE ") + " GROUP BY k.Package";
            return Query(sql, parameters);
        }

        /// <summary>
        /// 产品及供应商：T0 产品，T1 包装价格
        /// </summary>
        public DataSet GetProductsAndSuppliersById(string ids)
        {
            var parameters = new Dictionary<string, object>();
            // A null ids is treated as empty and gives IN (NULL).
            string list = InList(parameters, "id", (ids ?? "").Split('|').Where(i => i != "").Select(i => (object)int.Parse(i)));
            // Both statements share one parameter list.
            return Query("SELECT p.ProductId, p.CBNumber, p.CBSID, p.ProdEName, p.ProdCName, p.CAS, p.Purity, p.ImgUrl, p.Remark, p.InputTime, " +
                "s.SupplierCName, s.SupplierEName, s.Tel, s.SNationality, s.IsGold, s.LogoImg, s.SupplierType " +
                "FROM chembook.dbo.SupplierProduct p JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=p.CBSID WHERE p.ProductId IN (" + list + "); " +
                "SELECT k.ProductId, k.Package, k.Price FROM chembook.dbo.SupplierProductPackage k WHERE k.ProductId IN (" + list + ") ORDER BY k.ProductId, k.Price", parameters);
        }

        /// <summary>
        /// 物化性质(B)、安全信息(C)
        /// </summary>
        public DataSet GetProductPropertyByCBNumber(string cbnumber, string kind)
        {
            // Rows are ordered by Sort, then by PropertyID for ties.
            return Query("SELECT PropertyCName, PropertyValue FROM chembook.dbo.ChemBookProductProperty WHERE CBNumber=@CBNumber AND SymbolType=@SymbolType ORDER BY Sort, PropertyID",
                "@CBNumber", cbnumber, "@SymbolType", kind);
        }

        /// <summary>
        /// 关键词精确对应的CB号（CB号、CAS、中英文名）
        /// </summary>
        public string[] SearchCbNumberByKeyword(string keyWord)
        {
            // Each column must equal the keyword exactly, so partial words find nothing. Several
            // CB numbers can match, and they come back sorted.
            DataTable dt = Query("SELECT CBNumber FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@K OR CAS=@K OR ProdCName=@K OR ProdEName=@K ORDER BY CBNumber", "@K", keyWord).Tables[0];
            return dt.Rows.Cast<DataRow>().Select(r => r["CBNumber"].ToString()).ToArray();
        }

        /// <summary>
        /// 是否按全文（Lucene）搜索的关键词
        /// </summary>
        public bool GetSearchKeyWordsIsLucene(string keyWord)
        {
            // The count's text is compared with "0". A null keyword is searched as "".
            return Query("SELECT COUNT(*) FROM chembook.dbo.LuceneKeyWord WHERE KeyWord=@K", "@K", keyWord ?? "").Tables[0].Rows[0][0].ToString() != "0";
        }

        /// <summary>
        /// 访问IP不在禁止列表中
        /// </summary>
        public bool VerifyIP(string ip)
        {
            // True when ForbiddenIP has no row for this IP. A null IP is checked as "".
            return Query("SELECT COUNT(*) FROM chembook.dbo.ForbiddenIP WHERE IP=@IP", "@IP", ip ?? "").Tables[0].Rows[0][0].ToString() == "0";
        }
    }
}
