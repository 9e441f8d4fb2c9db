/*
 * Price row whose fields, Price and UpdateTime included, are all strings, so no numeric or date
 * handling happens here.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalProductPriceViewModel
    {
        public string ProdName { get; set; }

        public string Purity { get; set; }

        public string Package { get; set; }

        public string Price { get; set; }

        public string SupplierName { get; set; }

        public string UpdateTime { get; set; }
    }
}
