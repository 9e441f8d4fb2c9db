/*
 * A supplier profile: int Id, name, nationality, phone, fax, email, URL and summary, plus CBSID as
 * a string.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class SupplierViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Nationality { get; set; }
        public string Tel { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }
        public string Url { get; set; }
        public string Summary { get; set; }

        public string CBSID { get; set; }
    }
}
