/*
 * Contract to read a helper contact by user name and to save one.
 */
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Member
{
    public interface IPurchaseHelperContactService
    {
        PurchaseHelperContactViewModel Get(string userName);
        void Save(PurchaseHelperContactViewModel contact);
    }
}
