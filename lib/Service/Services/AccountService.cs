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

        public bool RepeaterUserName(string userName)
        {
            return this._accountRepository.RepeaterUserName(userName) > 0;
        }

        public string HavePhoneUser(string mobile)
        {
            return this._accountRepository.HavePhoneUser(mobile);
        }
    }
}
