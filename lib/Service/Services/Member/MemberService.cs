using System;
using System.Data;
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
            return ToMember(this._memberRepository.GetMemberInfo(userName));
        }

        public MemberViewModel GetMemberInfoByOpenId(string openId)
        {
            if (string.IsNullOrEmpty(openId))
                return null;
            return ToMember(this._memberRepository.GetMemberInfoByOpenId(openId));
        }

        private static MemberViewModel ToMember(DataTable dt)
        {
            if (dt.Rows.Count == 0)
                return null;
            return new MemberViewModel { UserName = dt.Rows[0]["UserName"].ToString() };
        }

        public System.Collections.Generic.IList<WeiXinUserStoreViewModel> GetWeiXinUserStore()
        {
            var list = new System.Collections.Generic.List<WeiXinUserStoreViewModel>();
            foreach (DataRow row in this._memberRepository.GetWeiXinUserStore().Rows)
            {
                list.Add(new WeiXinUserStoreViewModel { openid = row["CBOpenID"].ToString() });
            }
            return list;
        }
    }
}
