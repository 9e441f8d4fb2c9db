using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class CollectionsAccountService : ICollectionsAccountService
    {
        private readonly ICollectionsAccountRepository _collectionsAccountRepository;

        public CollectionsAccountService(ICollectionsAccountRepository collectionsAccountRepository)
        {
            this._collectionsAccountRepository = collectionsAccountRepository;
        }
    }
}
