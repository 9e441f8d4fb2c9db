namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalNewsViewModel
    {
        public int Id { get; set; }
        public string ChemicalId { get; set; }
        public string Title { get; set; }
        public string Source { get; set; }
        public string Content { get; set; }
        public string InputTime { get; set; }
    }
}
