namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemialCatalogViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
