using Com.ZenmeTro.Activity;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ActivityService : IActivityService
    {
        private readonly IActivityServiceRepository _activityServiceRepository;

        public ActivityService(IActivityServiceRepository activityServiceRepository)
        {
            this._activityServiceRepository = activityServiceRepository;
        }
    }
}
