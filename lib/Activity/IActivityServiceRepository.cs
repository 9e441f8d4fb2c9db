namespace Com.ZenmeTro.Activity
{
    public interface IActivityServiceRepository
    {
    }
}
