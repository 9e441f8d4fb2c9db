namespace Com.ZenmeTro.Service.ViewModels
{
    public class GHSPHCodeViewModel
    {
    }
}
