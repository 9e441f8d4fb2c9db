using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Utils
{
    /// <summary>
    /// 访问日志：写入 chembook.dbo.MLog
    /// </summary>
    public class MLog
    {
        public static void AddLog(LogInfo info, string remark)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO chembook.dbo.MLog (Module, LogType, TwoModule, PageUrl, CBNumber, IP, LoginUserName, UserName, KeyValue1, KeyValue2, Remark, InputTime) " +
                "VALUES (@Module, @LogType, @TwoModule, @PageUrl, @CBNumber, @IP, @LoginUserName, @UserName, @KeyValue1, @KeyValue2, @Remark, GETDATE())"))
            {
                db.AddInParameter(cmd, "@Module", DbType.String, info.Module);
                db.AddInParameter(cmd, "@LogType", DbType.String, info.LogType);
                db.AddInParameter(cmd, "@TwoModule", DbType.String, info.TwoModule);
                db.AddInParameter(cmd, "@PageUrl", DbType.String, info.PageUrl);
                db.AddInParameter(cmd, "@CBNumber", DbType.String, info.CBNumber);
                db.AddInParameter(cmd, "@IP", DbType.String, info.IP);
                db.AddInParameter(cmd, "@LoginUserName", DbType.String, info.LoginUserName);
                db.AddInParameter(cmd, "@UserName", DbType.String, info.UserName);
                db.AddInParameter(cmd, "@KeyValue1", DbType.String, info.KeyValue1);
                db.AddInParameter(cmd, "@KeyValue2", DbType.String, info.KeyValue2);
                db.AddInParameter(cmd, "@Remark", DbType.String, remark);
                db.ExecuteNonQuery(cmd);
            }
        }
    }
}
