namespace Com.ZenmeTro.Service.ViewModels
{
    public class GHSViewModel
    {
        public string Symbol { get; set; }

        public string SignalWord { get; set; }
    }
}
