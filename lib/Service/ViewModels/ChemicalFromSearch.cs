/*
 * Flat result record: identifiers, names in several languages, and formula and structure fields as
 * strings, then integer counters and a danger-catalogue flag. Id and ChemicalId are separate
 * properties and nothing here links them. Unset counters read 0 and IsInDangerCatalog reads false.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 关键词搜索结果中的一个化学品
    /// </summary>
    public class ChemicalFromSearch
    {
        public string Id { get; set; }
        public string EnglishName { get; set; }
        public string ChineseName { get; set; }
        public string JPName { get; set; }
        public string DEName { get; set; }
        public string Cas { get; set; }
        public string MW { get; set; }
        public string MF { get; set; }
        public string Mdl { get; set; }
        public string StructImg { get; set; }
        public string MolFile { get; set; }
        public string ChemicalId { get; set; }
        public string SeriesNumber { get; set; }
        public string SeriesName { get; set; }
        public int GNSPCount { get; set; }
        public int GWSPCount { get; set; }
        public int MSDSCount { get; set; }
        public int globalCount { get; set; }
        public bool IsInDangerCatalog { get; set; }
        public int ReagentMallCount { get; set; }
    }
}
