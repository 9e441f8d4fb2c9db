using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Infrastructure.Utility;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Infrastructure.Repository
{
    public class VisitorRepository : IVisitor
    {
        /// <summary>
        /// 记一次访问，返回该地址当天剩余的访问次数（每日上限 appSetting IPVisitLimit）
        /// </summary>
        public int GetVisitorCount(VisitorRequest request)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE chembook.dbo.Visitor SET VisitCount=VisitCount+1 WHERE IP=@IP AND VisitDate=@VisitDate"))
            {
                db.AddInParameter(cmd, "@IP", DbType.String, request.IP);
                db.AddInParameter(cmd, "@VisitDate", DbType.String, today);
                if (db.ExecuteNonQuery(cmd) == 0)
                {
                    cmd.CommandText = "INSERT INTO chembook.dbo.Visitor (IP, VisitDate, VisitCount) VALUES (@IP, @VisitDate, 1)";
                    db.ExecuteNonQuery(cmd);
                }
                cmd.CommandText = "SELECT VisitCount FROM chembook.dbo.Visitor WHERE IP=@IP AND VisitDate=@VisitDate";
                return int.Parse(ConfigurationManager.AppSettings["IPVisitLimit"]) - Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }
    }
}
