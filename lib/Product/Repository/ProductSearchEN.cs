/*
 * English variant of ProductSearch. It reads the English Lucene index and names the filters in
 * English. The constructor's language replaces "cn", so supplier names use the English column.
 */
namespace Com.ZenmeTro.Product.Repository
{
    /// <summary>
    /// 英文产品列表搜索：英文索引、英文条件名、英文供应商名
    /// </summary>
    public class ProductSearchEN : ProductSearch
    {
        public ProductSearchEN(string language)
        {
            this.language = language;
        }

        protected override string IndexSetting { get { return "LuceneIndexDirectoryEN"; } }

        protected override string ConditionName(string key)
        {
            return key == "a" ? "Country" : key == "b" ? "Purity" : "Package";
        }
    }
}
