using System;
using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class MemberService : IMemberService
    {
        private readonly IMemberRepository _memberRepository;

        public MemberService(IMemberRepository memberRepository)
        {
            this._memberRepository = memberRepository;
        }

        public MemberViewModel GetMemberInfo(string userName)
        {
            throw new NotImplementedException();
        }
    }
}
