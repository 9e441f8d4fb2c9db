/*
 * Contract for listing a user's collection accounts, marking one as default by id, and saving
 * account details.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Member
{
    public interface ICollectionsAccountService
    {
        IList<CollectionsAccountViewModel> GetAccounts(string userName);
        void ChangeDefault(int id, string userName);
        void SaveCollectionsAccount(CollectionsAccountViewModel info);
    }
}
