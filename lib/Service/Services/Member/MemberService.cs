using System;
using System.Data;
using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;
using System.Collections.Generic;
using System.Linq;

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
            var member = new MemberViewModel { UserName = dt.Rows[0]["UserName"].ToString() };
            if (dt.Columns.Contains("Email"))
            {
                member.NameOfPerson = dt.Rows[0]["NameOfPerson"].ToString();
                member.Email = dt.Rows[0]["Email"].ToString();
            }
            return member;
        }

        public IList<PurchaseHelperContactViewModel> GetTelvalioUserByContactOrMobileOrQQ(string contact, string mobile, string qq)
        {
            return ToContacts(this._memberRepository.GetContacts(contact, mobile, qq, null));
        }

        public IList<PurchaseHelperContactViewModel> GetTelvalioUserByEmail(string email)
        {
            if (string.IsNullOrEmpty(email))
            {
                return new List<PurchaseHelperContactViewModel>();
            }
            return ToContacts(this._memberRepository.GetContacts(null, null, null, email));
        }

        public void UpdateTelvaLioContact(string userName, string contact)
        {
            this._memberRepository.UpdateContact(userName, contact ?? "", null);
        }

        public void UpdateTelvaLioEmail(string userName, string email)
        {
            this._memberRepository.UpdateContact(userName, null, email ?? "");
        }

        private static IList<PurchaseHelperContactViewModel> ToContacts(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(o => new PurchaseHelperContactViewModel
            {
                Owner = o["Owner"].ToString(),
                CompanyName = o["CompanyName"].ToString(),
                Contact = o["Contact"].ToString(),
                Mobile = o["Mobile"].ToString(),
                QQ = o["QQ"].ToString(),
                Email = o["Email"].ToString()
            }).ToList();
        }
    }
}
