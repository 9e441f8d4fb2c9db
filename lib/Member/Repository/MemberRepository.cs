using Com.ZenmeTro.Member.Member;

namespace Com.ZenmeTro.Member.Repository
{
    public class MemberRepository : IMemberRepository
    {
    }
}
