namespace Com.ZenmeTro.Service.Member
{
    public interface IPurchaseHelperContactService
    {
    }
}
