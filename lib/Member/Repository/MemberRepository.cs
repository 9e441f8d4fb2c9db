using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class MemberRepository : IMemberRepository
    {
        public DataTable GetMemberInfo(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT user_name AS UserName FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName AND IsLock=0"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetMemberInfoByOpenId(string openId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT user_name AS UserName FROM telvalio.dbo.TelvaLioUser WHERE OpenID=@OpenID AND IsLock=0"))
            {
                db.AddInParameter(cmd, "@OpenID", DbType.String, openId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 保存过的公众号用户
        /// </summary>
        public DataTable GetWeiXinUserStore()
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CBOpenID FROM chembook.dbo.WeiXinUserStore ORDER BY CBOpenID"))
            {
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
