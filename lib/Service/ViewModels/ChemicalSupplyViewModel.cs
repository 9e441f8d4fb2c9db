namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalSupplyViewModel
    {
        public int Id { get; set; }

        public string CBNumber { get; set; }

        public string ProductName { get; set; }

        public string Cas { get; set; }

        public int CBSID { get; set; }

        public string SupplierName { get; set; }

        public string InputTime { get; set; }
    }
}
