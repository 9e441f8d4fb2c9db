/*
 * Related-chemical row: string id, name, English name, CAS and CB number, with no behavior.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalForRelateViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string EnglishName { get; set; }
        public string Cas { get; set; }

        public string CBNumber { get; set; }
    }
}
