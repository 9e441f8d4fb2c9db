using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class AccountService : IAccountService
    {
        private readonly IAccountRepository _accountRepository;

        public AccountService(IAccountRepository accountRepository)
        {
            this._accountRepository = accountRepository;
        }
    }
}
