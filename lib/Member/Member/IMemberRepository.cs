using System.Data;

namespace Com.ZenmeTro.Member.Member
{
    public interface IMemberRepository
    {
        DataTable GetMemberInfo(string userName);

        DataTable GetMemberInfoByOpenId(string openId);

        DataTable GetContacts(string contact, string mobile, string qq, string email);
        void UpdateContact(string owner, string contact, string email);
    }
}
