/*
 * Company card data: an integer SupplyNumber plus name, English name, contact fields, URL and
 * summary, all strings. Nothing checks or formats the contact fields.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 展台公司信息
    /// </summary>
    public class CompanyInformationViewModel
    {
        public int SupplyNumber { get; set; }
        public string CompanyName { get; set; }
        public string EnglishName { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Url { get; set; }
        public string Summary { get; set; }
    }
}
