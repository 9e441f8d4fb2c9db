namespace Com.ZenmeTro.M.Model.SupplierProduct
{
    public class StandardProduct
    {
        public string CbNumber { get; set; }
        public string ChineseName { get; set; }
        public string EnglishName { get; set; }
        public string Cas { get; set; }
    }
}
