namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IAccountService
    {
        bool RepeaterUserName(string userName);
        string HavePhoneUser(string mobile);
    }
}
