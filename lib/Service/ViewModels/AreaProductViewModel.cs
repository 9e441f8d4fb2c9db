/*
 * Plain holder: a string ProvId, PCName and PEName strings and an int PCount, with no logic.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class AreaProductViewModel
    {
        public string ProvId { get; set; }
        public string PCName { get; set; }
        public string PEName { get; set; }
        public int PCount { get; set; }
    }
}
