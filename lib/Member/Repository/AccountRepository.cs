using System;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class AccountRepository : IAccountRepository
    {
        public int RepeaterUserName(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// 以该手机号注册（或填写该手机号）的用户名
        /// </summary>
        public string HavePhoneUser(string mobile)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 1 user_name FROM telvalio.dbo.TelvaLioUser WHERE user_name=@Mobile OR Mobile=@Mobile"))
            {
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                return Convert.ToString(db.ExecuteScalar(cmd));
            }
        }
    }
}
