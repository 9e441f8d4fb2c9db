using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface ISupplierChemicalPriceService
    {
    

        IList<SupplierChemicalPriceViewModel> GetSupplierChemicalPrices(CasRequestToService request, string language);
}
}
