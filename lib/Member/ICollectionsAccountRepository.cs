/*
 * Contract for an owner's collection bank accounts, implemented by CollectionsAccountRepository:
 * listing, switching the default, inserting.
 */
using System.Data;

namespace Com.ZenmeTro.Member
{
    public interface ICollectionsAccountRepository
    {
        DataTable GetAccounts(string owner);
        int ChangeDefault(int id, string owner);
        int Add(string owner, string bankName, string registrationName, string bankAccountNo);
    }
}
