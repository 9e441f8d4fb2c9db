using System.Data;

namespace Com.ZenmeTro.EnterPrise.BasicInformation
{
    public interface ISupplierModelRepository
    {
        string GetSupplierUrlForPriceReagent(string id);
    }
}
