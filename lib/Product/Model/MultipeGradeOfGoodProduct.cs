/*
 * Holds one member-grade price for one brand package. DirectSalesProductSearch.PriceOfGoodProduct
 * fills it from the package and grade-price tables.
 */
namespace Com.ZenmeTro.Product.Model
{
    /// <summary>
    /// 商品某包装的会员等级价格
    /// </summary>
    public class MultipeGradeOfGoodProduct
    {
        public int BrandProductPackageID { get; set; }
        public string Package { get; set; }
        public string Grade { get; set; }
        public decimal Price { get; set; }
    }
}
