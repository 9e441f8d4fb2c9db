using System.Data;

namespace Com.ZenmeTro.Member.Member
{
    public interface IMemberRepository
    {
        DataTable GetMemberInfo(string userName);

        DataTable GetMemberInfoByOpenId(string openId);

        DataTable GetWeiXinUserStore();
    }
}
