using Com.ZenmeTro.Service.ViewModels;
using System.Collections.Generic;

namespace Com.ZenmeTro.Service.Member
{
    public interface IMemberService
    {
        MemberViewModel GetMemberInfo(string userName);

        MemberViewModel GetMemberInfoByOpenId(string openId);

        IList<PurchaseHelperContactViewModel> GetTelvalioUserByContactOrMobileOrQQ(string contact, string mobile, string qq);
        IList<PurchaseHelperContactViewModel> GetTelvalioUserByEmail(string email);
        void UpdateTelvaLioContact(string userName, string contact);
        void UpdateTelvaLioEmail(string userName, string email);
    }
}
