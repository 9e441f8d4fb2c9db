/*
 * Wraps a single string ChemicalId and holds no other data.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalPrecisionKeyWordViewModel
    {
        public string ChemicalId { get; set; }
    }
}
