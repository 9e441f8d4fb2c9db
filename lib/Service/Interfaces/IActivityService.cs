namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IActivityService
    {

        int DealWeiXinActivitySceneRQCode(string sceneId, string openId);
    }
}
