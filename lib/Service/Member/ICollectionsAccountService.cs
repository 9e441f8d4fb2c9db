using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Member
{
    public interface ICollectionsAccountService
    {
        IEnumerable<CollectionsAccountViewModel> GetAccounts(string userName);
        void ChangeDefault(int id);
        void SaveCollectionsAccount(CollectionsAccountViewModel info);
    }
}
