namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalForCasViewModel
    {
        public string CBNumber { get; set; }
    }
}
