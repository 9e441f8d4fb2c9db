/*
 * Carries one page of search results: the products, the total match count, an optional standard
 * product and the filter options. The constructor creates empty collections, so Products and
 * Conditions start non-null.
 */
using System.Collections.Generic;

namespace Com.ZenmeTro.Product.Model
{
    /// <summary>
    /// 产品搜索结果：标准品、当页产品、总数、过滤条件
    /// </summary>
    public class ProductSearchResultView
    {
        public ProductSearchResultView()
        {
            this.Products = new List<ProductView>();
            this.Conditions = new List<Condition>();
        }

        public int TotalProduct { get; set; }

        public StandardProduct StandardProduct { get; set; }

        public IList<ProductView> Products { get; set; }

        public ICollection<Condition> Conditions { get; set; }

        public bool IsShowLeft { get; set; }
    }
}
