namespace Com.ZenmeTro.Member.Member
{
    public interface IAccountRepository
    {
        int RepeaterUserName(string userName);
        string HavePhoneUser(string mobile);
    }
}
