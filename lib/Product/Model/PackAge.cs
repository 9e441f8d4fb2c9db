/*
 * Holds a package label in Grade, as the searches fill it, with that package's price.
 */
namespace Com.ZenmeTro.Product.Model
{
    /// <summary>
    /// 包装与价格
    /// </summary>
    public class PackAge
    {
        public decimal Price { get; set; }
        public string Grade { get; set; }
    }
}
