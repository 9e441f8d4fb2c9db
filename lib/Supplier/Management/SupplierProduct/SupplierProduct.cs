/*
 * Supplies data for an English supplier-product detail page and runs English product searches.
 * Detail queries go through SqlQuery.Query with parameters and return DataSets. The title and meta
 * builders then read the first row of those tables through First, so callers fetch the product and
 * supplier tables before building page text. Every search entry point funnels into one shared
 * ProductSearchEN instance, fed either by CB numbers given directly or by an index lookup. Catalog
 * queries use a per-instance ProductSearchRepository.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Repository;
using System;
using System.Linq;
using Com.ZenmeTro.Product.Model;
using Com.ZenmeTro.Product.Repository;

namespace Com.ZenmeTro.Supplier.Management.SupplierProduct
{
    /// <summary>
    /// 供应商产品（详情页）；海外厂商（英文）产品搜索：与 ProductSearchEN 同一份数据，模型在 Product.Model
    /// </summary>
    public class SupplierProduct
    {
        /// <summary>
        /// 产品详情: 0 图片, 1 包装, 2 产品, 3 成分
        /// </summary>
        public DataSet GetProductDetailById(string id)
        {
            // All four SELECTs bind the same @ProductID value. Adding or reordering a statement
            // shifts the table indexes that callers read.
            return SqlQuery.Query("SELECT ImageUrl FROM chembook.dbo.SupplierProductImage WHERE ProductID=@ProductID;"
                + " SELECT Package, Price FROM chembook.dbo.SupplierProductPackage WHERE ProductID=@ProductID;"
                + " SELECT ProductID, CBSID, CBNumber, ProdEName, CAS, Purity FROM chembook.dbo.SupplierProduct WHERE ProductID=@ProductID;"
                + " SELECT ElementName, ElementValue FROM chembook.dbo.SupplierProductElement WHERE ProductID=@ProductID",
                "@ProductID", id);
        }

        /// <summary>
        /// 产品的供应商: 0 供应商信息, 1 经营模式
        /// </summary>
        public DataSet GetSupplierInfoByProductId(string id)
        {
            // Both SELECTs share this join and filter, so both tables describe the same supplier.
            // A product with no matching supplier yields two empty tables.
            const string from = " FROM chembook.dbo.ChemBookSupplier s JOIN chembook.dbo.SupplierProduct p ON p.CBSID=s.CBSID WHERE p.ProductID=@ProductID";
            return SqlQuery.Query("SELECT s.CBSID, s.SupplierEName, s.SNationality, s.Tel, s.Email, s.URL" + from + "; SELECT s.BusinessModel" + from,
                "@ProductID", id);
        }

        public string GetUrlMark(string cbsid)
        {
            DataTable dt = SqlQuery.Query("SELECT UrlMark FROM chembook.dbo.ChemBookSupplier WHERE CBSID=@CBSID", "@CBSID", cbsid).Tables[0];
            // Returns an empty string when no supplier row matches; if several rows match, only
            // the first is read.
            return dt.Rows.Count > 0 ? Utils.Utils.GetString(dt.Rows[0]["UrlMark"]) : "";
        }

        /// <summary>
        /// 面包屑: 名称 → 地址
        /// </summary>
        public IList<KeyValuePair<string, string>> GetBreadLine(string cbNumber, string prodEName)
        {
            // Home comes first, then the product. For example, cbNumber "CB1234567" gives the link
            // "/ProductChemicalPropertiesCB1234567_EN.htm".
            return new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Home", "/ProductIndex_EN.aspx"),
                new KeyValuePair<string, string>(prodEName, "/ProductChemicalProperties" + cbNumber + "_EN.htm")
            };
        }

        public string GetProductDetailTitle(DataTable dtProduct, DataTable dtSupplier)
        {
            // For example, "Acetone" and "SupplierA" give "Acetone - SupplierA"; an empty product
            // table gives " - SupplierA".
            return First(dtProduct, "ProdEName") + " - " + First(dtSupplier, "SupplierEName");
        }

        public string GetProductDetailMetaKeywords(DataTable dtProduct)
        {
            // For example, "Acetone" with CAS "67-64-1" gives "Acetone,67-64-1"; a missing value
            // leaves its side of the comma blank.
            return First(dtProduct, "ProdEName") + "," + First(dtProduct, "CAS");
        }

        public string GetProductDetailMetaDescription(DataTable dtProduct, DataTable dtSupplier)
        {
            // For example, this gives "SupplierA supplies Acetone (CAS 67-64-1)"; only the first
            // row of each table is used.
            return First(dtSupplier, "SupplierEName") + " supplies " + First(dtProduct, "ProdEName") + " (CAS " + First(dtProduct, "CAS") + ")";
        }

        /// <summary>
        /// 同一供应商的其他产品
        /// </summary>
        public DataSet GetRecommendedProduct(string id)
        {
            // The self-join on CBSID finds other products from the same supplier and excludes this
            // one. It keeps the six lowest ProductIDs, and an unknown id gives an empty result.
            return SqlQuery.Query("SELECT TOP 6 r.ProductID, r.ProdEName, r.CAS FROM chembook.dbo.SupplierProduct r JOIN chembook.dbo.SupplierProduct p ON p.CBSID=r.CBSID"
                + " WHERE p.ProductID=@ProductID AND r.ProductID<>p.ProductID ORDER BY r.ProductID", "@ProductID", id);
        }

        private static string First(DataTable dt, string column)
        {
            // Only row 0 is read, and an empty table yields "", so the page-text builders never
            // index a missing row.
            return dt.Rows.Count > 0 ? Utils.Utils.GetString(dt.Rows[0], column) : "";
        }

        /// <summary>
        /// Both collaborators are created per SupplierProduct instance and shared by every search
        /// and catalog method; _search is built with "en".
        /// </summary>
        private readonly ProductSearchRepository _repository = new ProductSearchRepository();
        private readonly ProductSearchEN _search = new ProductSearchEN("en");

        public bool VerifyIP(string ip)
        {
            return _repository.VerifyIP(ip);
        }

        /// <summary>
        /// SEO关键词对应的化学品：queryKeyWordType 1 CAS，2 CB号，0 英文名（空格可写作 '-'）
        /// </summary>
        public DataSet GetProductSearchSupplierURLDetail(string kwd, int type, int queryKeyWordType)
        {
            // Only 1 and 2 select CAS or CB number. Any other value matches the English name
            // exactly or with spaces turned into hyphens, so "acetic-acid" finds "acetic acid".
            // The clause comes from fixed strings, and the keyword stays a parameter.
            string where = queryKeyWordType == 1 ? "CAS=@K" : queryKeyWordType == 2 ? "CBNumber=@K" : "(ProdEName=@K OR REPLACE(ProdEName,' ','-')=@K)";
            // IsLucene is the constant '0', ProdEName is returned under two aliases, and rows are
            // ordered by CBNumber.
            return _repository.Query("SELECT '0' AS IsLucene, CBNumber, ProdEName AS ProductEnName, ProdEName AS OriginalProdEName FROM chembook.dbo.ChemBookProduct WHERE " + where + " ORDER BY CBNumber",
                "@K", kwd);
        }

        public ProductSearchResultView SearchFromLucenc(string kwd, string cbnumber, bool flag, int page, int pageSize)
        {
            // Passes an empty condition list and isregex false.
            return SencondSearchFromLucenc(kwd, cbnumber, new List<Condition>(), flag, false, page, pageSize);
        }

        /// <summary>
        /// flag 为真时按给出的CB号，否则按英文索引的全文结果
        /// </summary>
        public ProductSearchResultView SencondSearchFromLucenc(string kwd, string cbnumber, List<Condition> conditions, bool flag, bool isregex, int page, int pageSize)
        {
            // The given cbnumber is used alone only when flag is true and it is non-empty.
            // Otherwise kwd goes to the index lookup with 100 as its last argument; for example,
            // flag false with cbnumber "CB1" still searches by kwd.
            string[] cbnumbers = flag && !string.IsNullOrEmpty(cbnumber) ? new[] { cbnumber } : LuceneIndexSearch.SearchCbNumbers("LuceneIndexDirectoryEN", kwd, 100);
            return _search.Search(cbnumbers, conditions, page, pageSize);
        }

        public ProductSearchResultView SearchFromSql(string cbnumber, int page, int pageSize)
        {
            // For example, SearchFromSql("CB1", 1, 20) reaches _search.SencondSearchFromSql with
            // ["CB1"], an empty list, 1 and 20.
            return SencondSearchFromSql(cbnumber, new List<Condition>(), page, pageSize);
        }

        public ProductSearchResultView SencondSearchFromSql(string cbnumber, List<Condition> conditions, int page, int pageSize)
        {
            return SencondSearchFromSqlByCBNumbers(new[] { cbnumber }, conditions, page, pageSize);
        }

        public string[] SearchCbNumberByKeyword(string keyWord)
        {
            return _repository.SearchCbNumberByKeyword(keyWord);
        }

        public ProductSearchResultView SearchFromSqlByCBNumbers(string[] cbnumbers, int page, int pageSize)
        {
            return SencondSearchFromSqlByCBNumbers(cbnumbers, new List<Condition>(), page, pageSize);
        }

        /// <summary>
        /// 按CB号搜索；标准品取第一个CB号
        /// </summary>
        public ProductSearchResultView SencondSearchFromSqlByCBNumbers(string[] cbnumbers, List<Condition> conditions, int page, int pageSize)
        {
            return _search.SencondSearchFromSql(cbnumbers, conditions, page, pageSize);
        }

        /// <summary>
        /// 相关化学品
        /// </summary>
        public DataSet RelateProducts(string cbnumber)
        {
            // The inner join drops relate rows whose target has no product row; results follow
            // RelateID order.
            return _repository.Query("SELECT p.CBNumber, p.ProdEName, p.CAS FROM chembook.dbo.ChemBookProductRelate r JOIN chembook.dbo.ChemBookProduct p ON p.CBNumber=r.RelateCBNumber WHERE r.CBNumber=@CBNumber ORDER BY r.RelateID",
                "@CBNumber", cbnumber);
        }

        public DataSet GetProductPropertyByCBNumber(string cbnumber, string kind)
        {
            return _repository.GetProductPropertyByCBNumber(cbnumber, kind);
        }

        /// <summary>
        /// 英文目录中该化学品的上级分类：PClassID, ClassTitle
        /// </summary>
        public DataTable GetStandProductNavigate(string cbnumber)
        {
            // The self-join takes the child row matching Compare_TEXT and Type 'E' and returns its
            // parent's MCID and MCName; no match gives an empty table.
            return _repository.Query("SELECT p.MCID AS PClassID, p.MCName AS ClassTitle FROM chembook.dbo.ChemBookProductMainClassUnicode c JOIN chembook.dbo.ChemBookProductMainClassUnicode p ON p.MCID=c.ParentMCID WHERE c.Compare_TEXT=@CBNumber AND c.Type='E'",
                "@CBNumber", cbnumber).Tables[0];
        }
    }
}
