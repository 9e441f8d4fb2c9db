/*
 * Per-chemical int counts for several sources, plus a flag for whether the chemical is in a danger
 * catalog.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class TotalChemicalViewModel
    {
        public int GNSPCount { get; set; }
        public int GWSPCount { get; set; }
        public int MSDSCount { get; set; }
        public int globalCount { get; set; }
        public bool IsInDangerCatalog { get; set; }
        public int ReagentMallCount { get; set; }
    }
}
