/*
 * String id, name and CAS triple with no behavior.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalForMsdsViewModel
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Cas { get; set; }
    }
}
