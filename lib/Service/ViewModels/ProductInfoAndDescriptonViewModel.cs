/*
 * A product's CB number, Chinese and English names, CAS and a description, all as strings.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ProductInfoAndDescriptonViewModel
    {
        public string CbNumber { get; set; }
        public string ChineseName { get; set; }
        public string EnglishName { get; set; }
        public string Cas { get; set; }
        public string Description { get; set; }
    }
}
