/*
 * Declares per-user invoice record operations. Get lists by userName, and the id-based members
 * pair the id with userName. Change and Save take only an InvoiceViewModel.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IInvoiceService
    {
        IList<InvoiceViewModel> Get(string userName);
        InvoiceViewModel GetByPurchaseHelperBillingInfoID(long id, string userName);
        void SetDefault(long id, string userName);
        void Remove(long id, string userName);
        void Change(InvoiceViewModel info);
        void Save(InvoiceViewModel info);
    }
}
