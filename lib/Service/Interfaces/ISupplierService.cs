using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISupplierService
    {
    

        IList<SupplierViewModel> GetSuppliersFrom(ChemicalIdAndProviceIdRequestToService request, string language);
        IList<SupplierViewModel> GetSuppliers(ChemicalIdAndProviceIdRequestToService request, string language);
        SupplierViewModel GetSupplier(SupplierIdRequestToService request, string language);
}
}
