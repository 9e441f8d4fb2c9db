namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalSupplyViewModel
    {
        public int Id { get; set; }

        public string CBNumber { get; set; }

        public string Cas { get; set; }

        public string ProductName { get; set; }

        public string Purity { get; set; }
    }
}
