/*
 * Serves the Chinese supplier-product listing. A search first gets CB numbers, either passed in
 * directly or taken from the Lucene index. Search then asks ProductSearchRepository for one page
 * of product ids, the total and the filter options, and it builds a view that holds ids only.
 * GetProductsAndSuppliersById loads the full rows, with supplier and packages, for a list of ids.
 * ProductSearchEN changes IndexSetting, ConditionName and the language field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Product.Model;

namespace Com.ZenmeTro.Product.Repository
{
    /// <summary>
    /// 产品列表搜索（中文）：按CB号（SQL）或关键词（Lucene索引得CB号）找供应商产品
    /// </summary>
    public class ProductSearch
    {
        protected readonly ProductSearchRepository _repository = new ProductSearchRepository();
        /// <summary>
        /// "cn" makes supplier names prefer the Chinese name. ProductSearchEN replaces this value
        /// in its constructor.
        /// </summary>
        protected string language = "cn";

        /// <summary>
        /// Names the appSettings key that holds the index folder.
        /// </summary>
        protected virtual string IndexSetting { get { return "LuceneIndexDirectory"; } }

        protected virtual string ConditionName(string key)
        {
            // Any key other than a or b is named as package.
            return key == "a" ? "国家" : key == "b" ? "纯度" : "包装";
        }

        public bool GetSearchKeyWordsIsLucene(string keyWord)
        {
            return _repository.GetSearchKeyWordsIsLucene(keyWord);
        }

        public string[] SearchCbNumberByKeyword(string keyWord)
        {
            return _repository.SearchCbNumberByKeyword(keyWord);
        }

        public ProductSearchResultView SearchFromSql(string cbnumber, int page, int pageSize)
        {
            // Searches one CB number with no filters.
            return SencondSearchFromSql(cbnumber, new List<Condition>(), page, pageSize);
        }

        public ProductSearchResultView SencondSearchFromSql(string cbnumber, List<Condition> conditions, int page, int pageSize)
        {
            return SencondSearchFromSql(new[] { cbnumber }, conditions, page, pageSize);
        }

        /// <summary>
        /// 按CB号搜索；标准品取第一个CB号
        /// </summary>
        public ProductSearchResultView SencondSearchFromSql(string[] cbnumbers, List<Condition> conditions, int page, int pageSize)
        {
            // cbnumbers needs at least one element, because cbnumbers[0] is read next for the
            // standard product.
            ProductSearchResultView view = Search(cbnumbers, conditions, page, pageSize);
            DataTable dt = _repository.GetStandardProduct(cbnumbers[0]);
            if (dt.Rows.Count > 0)
            {
                view.StandardProduct = new StandardProduct
                {
                    CbNumber = dt.Rows[0]["CBNumber"].ToString(),
                    ChineseName = dt.Rows[0]["ProdCName"].ToString(),
                    EnglishName = dt.Rows[0]["ProdEName"].ToString(),
                    Cas = dt.Rows[0]["CAS"].ToString()
                };
            }
            return view;
        }

        public ProductSearchResultView SearchFromLucenc(string keyWord, int page, int pageSize)
        {
            return SencondSearchFromLucenc(keyWord, new List<Condition>(), page, pageSize);
        }

        public ProductSearchResultView SencondSearchFromLucenc(string keyWord, List<Condition> conditions, int page, int pageSize)
        {
            // Up to 100 index hits supply the CB numbers. No hits give an empty array, which the
            // repository turns into IN (NULL) and an empty page. This path sets no standard
            // product.
            return Search(LuceneIndexSearch.SearchCbNumbers(IndexSetting, keyWord, 100), conditions, page, pageSize);
        }

        protected internal ProductSearchResultView Search(string[] cbnumbers, List<Condition> conditions, int page, int pageSize)
        {
            Dictionary<string, string[]> filters = new Dictionary<string, string[]>();
            foreach (Condition c in conditions)
            {
                // A later condition with the same Name replaces an earlier one. Names other than
                // a, b and c are dropped by the repository.
                filters[c.Name] = c.Items.Select(i => i.Value).ToArray();
            }
            DataSet ds = _repository.SearchProducts(cbnumbers, filters, page, pageSize);
            ProductSearchResultView view = new ProductSearchResultView();
            // Table 1 holds the count across all pages.
            view.TotalProduct = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                // Only the id is set here.
                view.Products.Add(new ProductView { Id = Convert.ToInt32(row["ProductId"]) });
            }
            // Options are added in FilterKeys order, and a key with no rows is left out.
            foreach (string key in ProductSearchRepository.FilterKeys)
            {
                List<ConditionItem> items = ds.Tables[2].Rows.Cast<DataRow>().Where(r => r["K"].ToString() == key)
                    .Select(r => new ConditionItem(r["V"].ToString(), r["V"].ToString()) { Count = Convert.ToInt32(r["N"]) }).ToList();
                if (items.Count > 0)
                {
                    view.Conditions.Add(new Condition(ConditionName(key), key, items));
                }
            }
            return view;
        }

        public IList<ProductView> GetProductsAndSuppliersById(string ids)
        {
            // ids is a '|'-separated list of numeric product ids. "12|15|" gives @id0,@id1, empty
            // parts are skipped, and a non-number makes int.Parse throw.
            DataSet ds = _repository.GetProductsAndSuppliersById(ids);
            List<ProductView> list = new List<ProductView>();
            // Rows follow the database's order, not the order of ids.
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                int id = Convert.ToInt32(r["ProductId"]);
                // In "cn" mode an empty Chinese supplier name falls back to the English one. Other
                // languages always use the English name.
                string cname = r["SupplierCName"].ToString();
                // Packages are taken from table 1 by matching ProductId and keep the query's price
                // order. A product with no packages gets an empty list.
                list.Add(new ProductView
                {
                    Id = id,
                    ProductId = id,
                    CBNumber = r["CBNumber"].ToString(),
                    CBSID = r["CBSID"].ToString(),
                    EnglishName = r["ProdEName"].ToString(),
                    ChinsesName = r["ProdCName"].ToString(),
                    Title = r["ProdEName"].ToString(),
                    Cas = r["CAS"].ToString(),
                    Content = r["Purity"].ToString(),
                    ProductImg = r["ImgUrl"].ToString(),
                    IsShowProductImg = r["ImgUrl"].ToString() != "",
                    Remark = r["Remark"].ToString(),
                    Update = Convert.ToDateTime(r["InputTime"]),
                    IsGold = Convert.ToBoolean(r["IsGold"]),
                    Country = r["SNationality"].ToString(),
                    Supplier = new ProductSupplier
                    {
                        CBSID = r["CBSID"].ToString(),
                        SupplierName = language == "cn" && cname != "" ? cname : r["SupplierEName"].ToString(),
                        IsGold = Convert.ToBoolean(r["IsGold"]),
                        Tel = r["Tel"].ToString(),
                        SNationality = r["SNationality"].ToString(),
                        LogoImg = r["LogoImg"].ToString(),
                        Type = r["SupplierType"].ToString()
                    },
                    PackAges = ds.Tables[1].Rows.Cast<DataRow>().Where(k => Convert.ToInt32(k["ProductId"]) == id)
                        .Select(k => new PackAge { Grade = k["Package"].ToString(), Price = Convert.ToDecimal(k["Price"]) }).ToList()
                });
            }
            return list;
        }

        /// <summary>
        /// 采购助手严选价：该化学品直销包装的最低价
        /// </summary>
        public DataTable GetPurchaseHelperStrictProductPrice(string cbnumber, string userName, string ip)
        {
            // Groups the chemical's brand packages by package label and returns each label's
            // lowest price, cheapest first.
            return _repository.Query("SELECT Package, MIN(Price) AS Price FROM chembook.dbo.BrandProductPackage WHERE CBNumber=@CBNumber GROUP BY Package ORDER BY MIN(Price)",
                "@CBNumber", cbnumber).Tables[0];
        }

        public DataSet GetProductPropertyByCBNumber(string cbnumber, string kind)
        {
            // kind is passed through unchanged as the SymbolType filter.
            return _repository.GetProductPropertyByCBNumber(cbnumber, kind);
        }
    }
}
