namespace Com.ZenmeTro.Service.Member
{
    public interface IPersonalInfoService
    {
    }
}
