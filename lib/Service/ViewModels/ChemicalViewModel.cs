namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Cas { get; set; }
        public string MF { get; set; }
        public string dangerProductNum { get; set; }
        public string ISGovermentforbidProduct { get; set; }
    }
}
