using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Member
{
    public interface IMemberService
    {
        MemberViewModel GetMemberInfo(string userName);

        MemberViewModel GetMemberInfoByOpenId(string openId);

        System.Collections.Generic.IList<WeiXinUserStoreViewModel> GetWeiXinUserStore();
    }
}
