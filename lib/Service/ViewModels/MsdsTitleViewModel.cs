/*
 * A CB number with a title string and a URL string.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class MsdsTitleViewModel
    {
        public string CBNumber { get; set; }

        public string Title { get; set; }

        public string Url { get; set; }
    }
}
