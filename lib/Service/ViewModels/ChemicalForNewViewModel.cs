namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalForNewViewModel
    {
        public string CBNumber { get; set; }

        public string Name { get; set; }

        public string Cas { get; set; }

        public string InputTime { get; set; }
    }
}
