/*
 * Manual entry keyed by a string Id and CB number, with name and content text.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalDrugsManualViewModel
    {
        public string Id { get; set; }

        public string CBNumber { get; set; }

        public string Name { get; set; }

        public string Content { get; set; }
    }
}
