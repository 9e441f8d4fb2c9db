using Com.ZenmeTro.Member.Member;

namespace Com.ZenmeTro.Member.Repository
{
    public class AccountRepository : IAccountRepository
    {
    }
}
