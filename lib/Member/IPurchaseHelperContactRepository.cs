namespace Com.ZenmeTro.Member
{
    public interface IPurchaseHelperContactRepository
    {
    }
}
