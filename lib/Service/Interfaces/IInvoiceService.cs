using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IInvoiceService
    {
        IList<InvoiceViewModel> Get(string userName);
        InvoiceViewModel GetByPurchaseHelperBillingInfoID(long id);
        void SetDefault(long id, string userName);
        void Remove(long id);
        void Change(InvoiceViewModel info);
        void Save(InvoiceViewModel info);
    }
}
