/*
 * Queries the brand-package tables for direct-sales offers of a chemical and returns counts, raw
 * tables and paged ProductSearchResultView objects. Most methods pass SQL and alternating
 * parameter names and values to ProductSearchRepository.Query, and the private Count helper reads
 * the first cell of the result. SencondSearchFromSql builds its WHERE fragment step by step, sends
 * four statements in one batch and reads the four result tables by position. GetSupplyInfo and
 * GetProductSpec go through DirectSalesQuery instead, which decrypts the user code and builds its
 * own command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Infrastructure.Configurations;
using System.Data.Common;
using Com.ZenmeTro.Product.Model;

namespace Com.ZenmeTro.Product.Repository
{
    /// <summary>
    /// 直销商品（品牌包装）搜索。过滤键：a 品牌，b 纯度，c 包装；排序 sp 价格，sd 上架时间；
    /// brandId 大于0时只要该品牌的；instockType 大于0时只要有库存的。
    /// </summary>
    public class DirectSalesProductSearch
    {
        /// <summary>
        /// ProductSearchRepository has no instance fields and opens the database on each Query
        /// call, so one instance serves every method here.
        /// </summary>
        private readonly ProductSearchRepository _repository = new ProductSearchRepository();

        /// <summary>
        /// Maps a condition key to an IN clause. {0} receives generated parameter names, never the
        /// raw values. Conditions whose Name is not a key here are skipped by SencondSearchFromSql.
        /// </summary>
        private static readonly Dictionary<string, string> FilterSql = new Dictionary<string, string>
        {
            { "a", "b.BrandName IN ({0})" }, { "b", "b.Purity IN ({0})" }, { "c", "b.Package IN ({0})" }
        };

        private int Count(string sql, params object[] nameValues)
        {
            return Convert.ToInt32(_repository.Query(sql, nameValues).Tables[0].Rows[0][0]);
        }

        /// <summary>
        /// Counts the distinct suppliers that have any brand package, across all chemicals.
        /// </summary>
        public int TotalContractMerchant()
        {
            return Count("SELECT COUNT(DISTINCT CBSID) FROM chembook.dbo.BrandProductPackage");
        }

        /// <summary>
        /// True when the chemical is flagged as government-forbidden. The flag is compared with the
        /// string '1'.
        /// </summary>
        public bool CheckDangerProductIsHave(string cbnumber)
        {
            return Count("SELECT COUNT(*) FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@CBNumber AND ISGovermentforbidProduct='1'", "@CBNumber", cbnumber) > 0;
        }

        /// <summary>
        /// 试剂商品统计：各品牌的商品数与最低价
        /// </summary>
        public DataTable GetReagentProductStatistics(string cbnumber)
        {
            // Grouping uses both BrandId and BrandName, so one id stored with two names yields two
            // rows.
            return _repository.Query("SELECT BrandId, BrandName, COUNT(*) AS ProductCount, MIN(Price) AS MinPrice FROM chembook.dbo.BrandProductPackage WHERE CBNumber=@CBNumber GROUP BY BrandId, BrandName ORDER BY BrandName",
                "@CBNumber", cbnumber).Tables[0];
        }

        public int GetReagentSupplyCount(string cbnumber)
        {
            return Count("SELECT COUNT(DISTINCT CBSID) FROM chembook.dbo.BrandProductPackage WHERE CBNumber=@CBNumber", "@CBNumber", cbnumber);
        }

        /// <summary>
        /// 直销供应：每个供应商一行（Code=CBSID）
        /// </summary>
        public DataSet GetDirectSalesSupply(string cbnumber)
        {
            // Code is CBSID cast to CHAR(20). GetSupplierClass applies the same cast when it
            // matches codes.
            return _repository.Query("SELECT CAST(b.CBSID AS CHAR(20)) AS Code, s.SupplierCName AS SupplierName, MIN(b.Price) AS MinPrice, MAX(b.OrderValue) AS OrderValue, MAX(b.InputTime) AS InputTime " +
                "FROM chembook.dbo.BrandProductPackage b JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=b.CBSID WHERE b.CBNumber=@CBNumber GROUP BY b.CBSID, s.SupplierCName",
                "@CBNumber", cbnumber);
        }

        /// <summary>
        /// 供应商级别：User_Name（供应商编号）, Class
        /// </summary>
        public DataSet GetSupplierClass(string codes)
        {
            var parameters = new List<object>();
            // Each non-empty code becomes its own parameter. The Select index counts only the
            // codes left after the filter, so "a,,b" gives "@c0,@c1". string.Join enumerates the
            // query, which fills parameters before Query runs. codes must not be null, because
            // Split is called on it.
            string list = string.Join(",", codes.Split(',').Where(c => c != "").Select((c, i) => { parameters.Add("@c" + i); parameters.Add(c); return "@c" + i; }));
            // With no codes the clause becomes IN (NULL), which matches no rows and keeps the SQL
            // valid.
            return _repository.Query("SELECT CAST(CBSID AS CHAR(20)) AS User_Name, Class FROM chembook.dbo.ChemBookSupplier WHERE CAST(CBSID AS CHAR(20)) IN (" + (list == "" ? "NULL" : list) + ")", parameters.ToArray());
        }

        /// <summary>
        /// 该化学品直销包装的会员等级价格
        /// </summary>
        public IList<MultipeGradeOfGoodProduct> PriceOfGoodProduct(string cbnumber)
        {
            // Sorting by package id and then price descending lists each package's grades from the
            // highest price down.
            DataTable dt = _repository.Query("SELECT b.BrandProductPackageID, b.Package, g.Grade, g.Price FROM chembook.dbo.BrandProductPackage b JOIN chembook.dbo.BrandProductPackageGradePrice g ON g.BrandProductPackageID=b.BrandProductPackageID " +
                "WHERE b.CBNumber=@CBNumber ORDER BY b.BrandProductPackageID, g.Price DESC", "@CBNumber", cbnumber).Tables[0];
            return dt.Rows.Cast<DataRow>().Select(r => new MultipeGradeOfGoodProduct
            {
                BrandProductPackageID = Convert.ToInt32(r["BrandProductPackageID"]),
                Package = r["Package"].ToString(),
                Grade = r["Grade"].ToString(),
                Price = Convert.ToDecimal(r["Price"])
            }).ToList();
        }

        public int GetDomesticSupplierCount(string cbnumber)
        {
            // Counts distinct suppliers from the general supplier-product table, not from brand
            // packages, whose nationality is exactly 'China'.
            return Count("SELECT COUNT(DISTINCT sp.CBSID) FROM chembook.dbo.ChemBookSupplierProduct sp JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=sp.CBSID WHERE sp.CBNumber=@CBNumber AND s.SNationality='China'",
                "@CBNumber", cbnumber);
        }

        public string[] SearchCbNumberByKeyword(string keyWord)
        {
            return _repository.SearchCbNumberByKeyword(keyWord);
        }

        public ProductSearchResultView SearchFromSql(string cbnumber, string cbsid, string sortName, bool sortDesc, string userName, int page, int pageSize, int brandId = 0, int instockType = 0)
        {
            // Runs the same search with an empty condition list.
            return SencondSearchFromSql(cbnumber, cbsid, new List<Condition>(), sortName, sortDesc, userName, page, pageSize, brandId, instockType);
        }

        public ProductSearchResultView SencondSearchFromSql(string cbnumber, string cbsid, List<Condition> conditions, string sortName, bool sortDesc, string userName, int page, int pageSize, int brandId = 0, int instockType = 0)
        {
            // p holds pairs in the order ProductSearchRepository.Query reads them: a name at each
            // even index and its value right after it.
            var p = new List<object> { "@CBNumber", cbnumber };
            string where = " FROM chembook.dbo.BrandProductPackage b JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=b.CBSID WHERE b.CBNumber=@CBNumber";
            // all is the WHERE used for the option counts. It keeps the supplier and brand limits
            // but is fixed before the stock test and the selected conditions, so counts do not
            // shrink when a filter is picked.
            string all = where;
            if (!string.IsNullOrEmpty(cbsid))
            {
                where += " AND CAST(b.CBSID AS CHAR(20))=@CBSID";
                all = where;
                p.Add("@CBSID"); p.Add(cbsid);
            }
            if (brandId > 0)
            {
                where += " AND b.BrandId=@BrandId";
                all = where;
                p.Add("@BrandId"); p.Add(brandId);
            }
            // The stock test goes only into where, so it limits the page and the total but not the
            // option counts.
            if (instockType > 0)
            {
                where += " AND b.Stock>0";
            }
            // Parameter names join the key and the item index, so two brand values give @a0,@a1
            // and keys a, b and c never clash. Each key may appear in only one condition, because
            // a repeated name would be added twice to Query's dictionary.
            foreach (Condition c in conditions.Where(c => FilterSql.ContainsKey(c.Name)))
            {
                where += " AND " + string.Format(FilterSql[c.Name], string.Join(",", c.Items.Select((item, i) => { p.Add("@" + c.Name + i); p.Add(item.Value); return "@" + c.Name + i; })));
            }
            // sp sorts by price, sd by input time, and any other value by OrderValue.
            string order = sortName == "sp" ? "b.Price" : sortName == "sd" ? "b.InputTime" : "b.OrderValue";
            // An empty sortName always sorts descending. ("sp", false) gives b.Price ascending,
            // and ("", false) gives b.OrderValue DESC. A null sortName is not treated as empty.
            order += sortName == "" || sortDesc ? " DESC" : "";
            // A page below 1 acts as page 1. Page 3 with pageSize 20 skips 40 rows.
            p.Add("@Skip"); p.Add((page < 1 ? 0 : page - 1) * pageSize);
            p.Add("@Take"); p.Add(pageSize);
            // Four result sets come back in order: the page of packages, the total under the full
            // filter, the option rows (K, V, N) for keys a, b and c over all, and the standard
            // product. BrandProductPackageID breaks ties so paging is stable when sort values
            // repeat. Only purity drops NULL values, so NULL brands or packages map to
            // empty-string options.
            DataSet ds = _repository.Query("SELECT b.BrandProductPackageID, b.BrandId, b.BrandName, b.CBSID, b.CBNumber, b.ProductName, b.Purity, b.Package, b.Price, b.Stock, b.InputTime, s.SupplierCName, s.SupplierEName, s.IsGold" +
                where + " ORDER BY " + order + ", b.BrandProductPackageID OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY; SELECT COUNT(*)" + where + "; " +
                "SELECT 'a' AS K, b.BrandName AS V, COUNT(*) AS N" + all + " GROUP BY b.BrandName UNION ALL SELECT 'b', b.Purity, COUNT(*)" + all + " AND b.Purity IS NOT NULL GROUP BY b.Purity " +
                "UNION ALL SELECT 'c', b.Package, COUNT(*)" + all + " GROUP BY b.Package; " +
                "SELECT CBNumber, ProdCName, ProdEName, CAS FROM chembook.dbo.ChemBookProduct WHERE CBNumber=@CBNumber", p.ToArray());

            ProductSearchResultView view = new ProductSearchResultView();
            // Table 1 holds the count before paging.
            view.TotalProduct = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                int id = Convert.ToInt32(r["BrandProductPackageID"]);
                // Each package row becomes one product. Its package label and price form the only
                // PackAge, and Convert throws if Stock, InputTime, Price or IsGold is NULL.
                view.Products.Add(new ProductView
                {
                    Id = id,
                    ProductId = id,
                    BrandProductPackageID = id,
                    Brand = new ProductBrand { Id = r["BrandId"].ToString(), Name = r["BrandName"].ToString() },
                    CBNumber = r["CBNumber"].ToString(),
                    CBSID = r["CBSID"].ToString(),
                    ChinsesName = r["ProductName"].ToString(),
                    Title = r["ProductName"].ToString(),
                    Content = r["Purity"].ToString(),
                    Stocks = Convert.ToInt32(r["Stock"]),
                    IsCurrentStock = Convert.ToInt32(r["Stock"]) > 0,
                    Update = Convert.ToDateTime(r["InputTime"]),
                    PackAges = new List<PackAge> { new PackAge { Grade = r["Package"].ToString(), Price = Convert.ToDecimal(r["Price"]) } },
                    Supplier = new ProductSupplier { CBSID = r["CBSID"].ToString(), SupplierName = r["SupplierCName"].ToString(), IsGold = Convert.ToBoolean(r["IsGold"]) }
                });
            }
            // The names follow FilterKeys order, a, b and c: brand, purity and package.
            string[] names = { "品牌", "纯度", "包装" };
            for (int k = 0; k < 3; k++)
            {
                string key = ProductSearchRepository.FilterKeys[k];
                List<ConditionItem> items = ds.Tables[2].Rows.Cast<DataRow>().Where(r => r["K"].ToString() == key)
                    .Select(r => new ConditionItem(r["V"].ToString(), r["V"].ToString()) { Count = Convert.ToInt32(r["N"]) }).ToList();
                // A key with no option rows adds no condition, so Conditions can have fewer than
                // three entries.
                if (items.Count > 0) view.Conditions.Add(new Condition(names[k], key, items));
            }
            // StandardProduct stays null when the CB number has no ChemBookProduct row.
            if (ds.Tables[3].Rows.Count > 0)
            {
                DataRow s = ds.Tables[3].Rows[0];
                view.StandardProduct = new StandardProduct { CbNumber = s["CBNumber"].ToString(), ChineseName = s["ProdCName"].ToString(), EnglishName = s["ProdEName"].ToString(), Cas = s["CAS"].ToString() };
            }
            return view;
        }

        /// <summary>
        /// 直销供应商及产品信息
        /// </summary>
        public DataTable GetSupplyInfo(string cbnumber, string usercode)
        {
            // Reads the telvalio database rather than chembook, and returns at most one row.
            return DirectSalesQuery("SELECT TOP 1 SupplierName, ProductName, Cas, CBNumber FROM telvalio.dbo.DirectSalesProduct WHERE CBNumber=@CBNumber AND UserCode=@UserCode", cbnumber, usercode);
        }

        /// <summary>
        /// 直销产品的包装规格与价格
        /// </summary>
        public DataTable GetProductSpec(string cbnumber, string usercode)
        {
            // Rows are sorted by price ascending. The inner join drops rows whose UnitId has no
            // matching unit.
            return DirectSalesQuery("SELECT d.DirectSalesProductID, d.Purity, d.Number, u.Name AS Unit, d.Price, d.Stock FROM telvalio.dbo.DirectSalesProduct d INNER JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID=d.UnitId WHERE d. CBNumber=@CBNumber AND UserCode=@UserCode ORDER BY Price", cbnumber, usercode);
        }

        /// <summary>
        /// usercode 为加密的直销商编码（与 DelegateInquiryDirectOrder 同一密钥）
        /// </summary>
        private static DataTable DirectSalesQuery(string sql, string cbnumber, string usercode)
        {
            // A user code that fails to decrypt becomes an empty string, so the query runs with
            // UserCode='' instead of throwing.
            try
            {
                usercode = new DesEncrypt().Decrypt(usercode, "DES_KEY_PLACEHOLDER");
            }
            catch (Exception)
            {
                usercode = "";
            }
            // Exactly @CBNumber and @UserCode are added as strings, so SQL passed in may use only
            // those two parameters. Only the first result table is returned.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@UserCode", DbType.String, usercode);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
