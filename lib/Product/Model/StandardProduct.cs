/*
 * Reference record for one CB number, with its names and CAS, read from ChemBookProduct by both
 * search classes.
 */
namespace Com.ZenmeTro.Product.Model
{
    public class StandardProduct
    {
        public string CbNumber { get; set; }
        public string ChineseName { get; set; }
        public string EnglishName { get; set; }
        public string Cas { get; set; }
    }
}
