namespace Com.ZenmeTro.Service.Messages
{
    public class ChemicalSupplierRequestToService
    {
        public int SupplierId { get; set; }
    }
}
