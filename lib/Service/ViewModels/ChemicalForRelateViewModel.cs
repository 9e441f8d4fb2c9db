namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalForRelateViewModel
    {
        public string CBNumber { get; set; }

        public string Name { get; set; }

        public string Cas { get; set; }
    }
}
