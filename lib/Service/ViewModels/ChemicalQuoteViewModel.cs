/*
 * Quote record with an integer Id. Price, unit and input time are strings, so any formatting or
 * arithmetic is left to the code that fills or reads it.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class ChemicalQuoteViewModel
    {
        public int Id { get; set; }
        public string ChemicalId { get; set; }
        public string ProductName { get; set; }
        public string Purity { get; set; }
        public string Price { get; set; }
        public string Unit { get; set; }
        public string SupplierName { get; set; }
        public string Content { get; set; }
        public string InputTime { get; set; }
    }
}
