/*
 * One supplier price row for a chemical. Every field, including Price, UpdateTime and RecordCount,
 * is a string, so the consumer does any parsing. It carries both ProductName and ProdName, and
 * KeyWordsToREWriteUrl alongside CBNumber.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class SupplierChemicalPriceViewModel
    {
        public string PriceId { get; set; }
        public string Id { get; set; }
        public string ProductName { get; set; }
        public string Cas { get; set; }
        public string SupplierName { get; set; }
        public string Purity { get; set; }
        public string Package { get; set; }
        public string Price { get; set; }
        public string UpdateTime { get; set; }
        public string KeyWordsToREWriteUrl { get; set; }
        public string RecordCount { get; set; }

        public string CBNumber { get; set; }

        public string ProdName { get; set; }
    }
}
