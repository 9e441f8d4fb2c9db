/*
 * Declares fetching, adding and updating a PurchaseHelperContact keyed by its owner.
 */
namespace Com.ZenmeTro.Member
{
    public interface IPurchaseHelperContactRepository
    {
        PurchaseHelperContact Get(string owner);
        void Add(PurchaseHelperContact contact);
        void Update(PurchaseHelperContact contact);
    }
}
