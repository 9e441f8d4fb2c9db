namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalNewsViewModel
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public string WebUrl { get; set; }

        public string InputTime { get; set; }
    }
}
