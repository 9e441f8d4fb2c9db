using Com.ZenmeTro.Infrastructure.UnitOfWork;
using Com.ZenmeTro.Member;

namespace Com.ZenmeTro.Member.Repository
{
    public class PurchaseHelperContactRepository : IPurchaseHelperContactRepository
    {
        private readonly IUnitOfWork _uow;

        public PurchaseHelperContactRepository(IUnitOfWork uow)
        {
            this._uow = uow;
        }
    }
}
