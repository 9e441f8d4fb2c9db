namespace Com.ZenmeTro.EnterPrise.BasicInformation
{
    public interface ISupplierModelRepository
    {
    

        System.Data.DataTable GetSuppliersOfProduct(string cbnumber, int proviceId);
}
}
