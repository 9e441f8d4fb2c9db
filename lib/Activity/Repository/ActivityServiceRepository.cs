using Com.ZenmeTro.Activity;

namespace Com.ZenmeTro.Activity.Repository
{
    public class ActivityServiceRepository : IActivityServiceRepository
    {
    }
}
