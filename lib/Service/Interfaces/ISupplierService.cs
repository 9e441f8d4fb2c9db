using System.Collections.Generic;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISupplierService
    {
        string GetSupplierUrlForPriceReagent(string id);
        IList<SupplierViewModel> GetSuppliers(ChemicalIdAndProviceIdRequestToService request, string language);
        SupplierViewModel GetSupplier(SupplierIdRequestToService request, string language);
    }
}
