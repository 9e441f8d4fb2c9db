using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class PersonalInfoService : IPersonalInfoService
    {
        private readonly IPersonalInfoRepository _personalInfoRepository;

        public PersonalInfoService(IPersonalInfoRepository personalInfoRepository)
        {
            this._personalInfoRepository = personalInfoRepository;
        }
    }
}
