namespace Com.ZenmeTro.Member
{
    public interface IPersonalInfoRepository
    {
    }
}
