namespace Com.ZenmeTro.Service.ViewModels
{
    public class GHSPHCodeViewModel
    {
        public string Code { get; set; }

        public string Statement { get; set; }
    }
}
