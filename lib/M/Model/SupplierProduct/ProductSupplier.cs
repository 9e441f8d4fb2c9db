namespace Com.ZenmeTro.M.Model.SupplierProduct
{
    public class ProductSupplier
    {
        public string CBSID { get; set; }
        public string SupplierName { get; set; }
        public bool IsGold { get; set; }
        public bool IsPhysical { get; set; }
        public bool IsAuthentication { get; set; }
        public string LogoImg { get; set; }
        public string Tel { get; set; }
        public string SNationality { get; set; }
        public string Type { get; set; }
    }
}
