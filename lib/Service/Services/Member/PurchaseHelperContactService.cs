using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class PurchaseHelperContactService : IPurchaseHelperContactService
    {
        private readonly IPurchaseHelperContactRepository _purchaseHelperContactRepository;

        public PurchaseHelperContactService(IPurchaseHelperContactRepository purchaseHelperContactRepository)
        {
            this._purchaseHelperContactRepository = purchaseHelperContactRepository;
        }
    }
}
