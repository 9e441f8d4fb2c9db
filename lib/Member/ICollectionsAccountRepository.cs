namespace Com.ZenmeTro.Member
{
    public interface ICollectionsAccountRepository
    {
    }
}
