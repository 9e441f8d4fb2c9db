/*
 * Listing row with a string id, name, CAS and CB number, and InputTime held as text rather than a
 * DateTime.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalForNewViewModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Cas { get; set; }

        public string InputTime { get; set; }

        public string CBNumber { get; set; }
    }
}
