namespace Com.ZenmeTro.EnterPrise.BasicInformation
{
    public interface ISupplierModelRepository
    {
    }
}
