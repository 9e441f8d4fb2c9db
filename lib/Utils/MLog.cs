using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Utils
{
    /// <summary>
    /// 审计日志: 写入 telvalio.dbo.LogInfo
    /// </summary>
    public static class MLog
    {
        public static void AddLog(LogInfo info, string collection)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO telvalio.dbo.LogInfo(Module, TwoModule, ThreeModule, FourModule, InputTime, LoginUserName, IP, KeyValue1, KeyValue2, KeyValue3, PageUrl)
VALUES(@Module, @TwoModule, @ThreeModule, @FourModule, @InputTime, @LoginUserName, @IP, @KeyValue1, @KeyValue2, @KeyValue3, @PageUrl)"))
            {
                db.AddInParameter(cmd, "@Module", DbType.String, info.Module);
                db.AddInParameter(cmd, "@TwoModule", DbType.String, info.TwoModule);
                db.AddInParameter(cmd, "@ThreeModule", DbType.String, info.ThreeModule);
                db.AddInParameter(cmd, "@FourModule", DbType.String, info.FourModule);
                db.AddInParameter(cmd, "@InputTime", DbType.String, info.InputTime);
                db.AddInParameter(cmd, "@LoginUserName", DbType.String, info.LoginUserName);
                db.AddInParameter(cmd, "@IP", DbType.String, info.IP);
                db.AddInParameter(cmd, "@KeyValue1", DbType.String, info.KeyValue1);
                db.AddInParameter(cmd, "@KeyValue2", DbType.String, info.KeyValue2);
                db.AddInParameter(cmd, "@KeyValue3", DbType.String, info.KeyValue3);
                db.AddInParameter(cmd, "@PageUrl", DbType.String, info.PageUrl);
                db.ExecuteNonQuery(cmd);
            }
        }
    }
}
