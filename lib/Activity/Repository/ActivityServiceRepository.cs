using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Activity;

namespace Com.ZenmeTro.Activity.Repository
{
    public class ActivityServiceRepository : IActivityServiceRepository
    {

        /// <summary>
        /// 记录扫描活动场景二维码的微信用户(同一场景一人一条)
        /// </summary>
        public int SaveActivitySceneRQCode(string sceneId, string openId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO telvalio.dbo.WeiXinActivitySceneRQCode(SceneID, OpenID, InputTime)
SELECT @SceneID, @OpenID, GETDATE() FROM (SELECT 1 AS One) t WHERE NOT EXISTS (SELECT 1 FROM telvalio.dbo.WeiXinActivitySceneRQCode s WHERE s.SceneID=@SceneID AND s.OpenID=@OpenID)"))
            {
                db.AddInParameter(cmd, "@SceneID", DbType.String, sceneId);
                db.AddInParameter(cmd, "@OpenID", DbType.String, openId);
                return db.ExecuteNonQuery(cmd);
            }
        }
    }
}
