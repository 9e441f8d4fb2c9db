/*
 * Carries one keyword string as a bare property holder with no logic.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class HotKeyWordViewModel
    {
        public string KeyWord { get; set; }
    }
}
