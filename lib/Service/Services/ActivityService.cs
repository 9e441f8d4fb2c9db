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

        /// <summary>
        /// 抽奖场景二维码绑定关系
        /// </summary>
        public int DealWeiXinActivitySceneRQCode(string sceneId, string openId)
        {
            return this._activityServiceRepository.SaveActivitySceneRQCode(sceneId, openId);
        }
    }
}
