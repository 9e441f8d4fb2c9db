using Com.ZenmeTro.EnterPrise.BasicInformation;

namespace Com.ZenmeTro.EnterPrise.Repository
{
    public class SupplierModelRepository : ISupplierModelRepository
    {
    }
}
