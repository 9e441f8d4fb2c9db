/*
 * Two strings: a chemical id and its relation type.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class RawMaterialsViewModel
    {
        public string ChemicalId { get; set; }

        public string RelateType { get; set; }
    }
}
