using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Utils
{
    /// <summary>
    /// 写访问日志（chembook.dbo.LogInfo）
    /// </summary>
    public class MLog
    {
        public static void AddLog(LogInfo log, string remark = "")
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO chembook.dbo.LogInfo (Module, LogType, TwoModule, PageUrl, CBNumber, IP, UserName, LoginUserName, KeyValue1, KeyValue2, Remark, ThreeModule, FourModule, KeyValue3, InputTime) VALUES (@Module, @LogType, @TwoModule, @PageUrl, @CBNumber, @IP, @UserName, @LoginUserName, @KeyValue1, @KeyValue2, @Remark, @ThreeModule, @FourModule, @KeyValue3, GETDATE())"))
            {
                db.AddInParameter(cmd, "@Module", DbType.String, log.Module);
                db.AddInParameter(cmd, "@LogType", DbType.String, log.LogType);
                db.AddInParameter(cmd, "@TwoModule", DbType.String, log.TwoModule);
                db.AddInParameter(cmd, "@PageUrl", DbType.String, log.PageUrl);
                db.AddInParameter(cmd, "@CBNumber", DbType.String, log.CBNumber);
                db.AddInParameter(cmd, "@IP", DbType.String, log.IP);
                db.AddInParameter(cmd, "@UserName", DbType.String, log.UserName);
                db.AddInParameter(cmd, "@LoginUserName", DbType.String, log.LoginUserName);
                db.AddInParameter(cmd, "@KeyValue1", DbType.String, log.KeyValue1);
                db.AddInParameter(cmd, "@KeyValue2", DbType.String, log.KeyValue2);
                db.AddInParameter(cmd, "@Remark", DbType.String, remark);
                db.AddInParameter(cmd, "@ThreeModule", DbType.String, log.ThreeModule);
                db.AddInParameter(cmd, "@FourModule", DbType.String, log.FourModule);
                db.AddInParameter(cmd, "@KeyValue3", DbType.String, log.KeyValue3);
                db.ExecuteNonQuery(cmd);
            }
        }
    }
}
