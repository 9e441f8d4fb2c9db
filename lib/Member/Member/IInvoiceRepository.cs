/*
 * Declares billing-info storage scoped by owner: listing, fetching by PurchaseHelperBillingInfoID,
 * saving with a default flag and a long id returned, changing, setting the default and removing.
 */
using System.Data;

namespace Com.ZenmeTro.Member.Member
{
    public interface IInvoiceRepository
    {
        DataTable Get(string owner);
        DataTable GetByPurchaseHelperBillingInfoID(long id, string owner);
        long Save(string owner, int billingType, string companyName, string taxNumber, string registeredAddress, string registeredPhone, string bankName, string bankAccount, bool isDefault);
        int Change(long id, string owner, int billingType, string companyName, string taxNumber, string registeredAddress, string registeredPhone, string bankName, string bankAccount);
        int SetDefault(long id, string owner);
        int Remove(long id, string owner);
    }
}
