/*
 * Holds one child catalog entry: its name and CB number.
 */
namespace Com.ZenmeTro.M.WebStore.App_Start
{
    public class ChemicalSummaryOfCatalogViewModel
    {
        public string Name { get; set; }
        public string CBNumber { get; set; }
    }
}
