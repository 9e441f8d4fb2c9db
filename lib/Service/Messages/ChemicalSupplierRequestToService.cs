/*
 * Request pairing a chemical id string with an integer supplier id.
 */
namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalSupplierRequestToService
    {
        public string ChemicalId { get; set; }

        public int SupplierId { get; set; }
    }
}
