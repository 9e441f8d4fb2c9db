namespace Com.ZenmeTro.Activity
{
    public interface IActivityServiceRepository
    {

        int SaveActivitySceneRQCode(string sceneId, string openId);
    }
}
