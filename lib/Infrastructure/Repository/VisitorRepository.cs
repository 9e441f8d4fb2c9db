/*
 * Counts visits per IP per day in one batch. The batch reads today's count, increments an existing
 * row, or inserts a row with count 1 when none exists. The caller gets the daily limit minus the
 * count read before this visit: with a limit of 10, the first visit returns 10 and the third
 * returns 8.
 */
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
        /// 记录本次访问，返回该IP今天还剩的访问次数（含本次；每天次数取自appSettings VisitorLimitPerDay）
        /// </summary>
        public int GetVisitorCount(VisitorRequest request)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // ExecuteScalar returns the first statement's value, which is the count before this
            // visit's update or insert.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COALESCE(MAX(VisitCount), 0) FROM chembook.dbo.Visitor WHERE IP = @IP AND VisitDate = CAST(GETDATE() AS DATE); "
                + "UPDATE chembook.dbo.Visitor SET VisitCount = VisitCount + 1 WHERE IP = @IP AND VisitDate = CAST(GETDATE() AS DATE); "
                + "INSERT INTO chembook.dbo.Visitor (IP, VisitDate, VisitCount) SELECT @IP, CAST(GETDATE() AS DATE), 1 FROM chembook.dbo.Visitor WHERE IP = @IP AND VisitDate = CAST(GETDATE() AS DATE) HAVING COUNT(*) = 0"))
            {
                db.AddInParameter(cmd, "@IP", DbType.String, request.IP);
                int visited;
                try
                {
                    visited = Convert.ToInt32(db.ExecuteScalar(cmd));
                }
                catch (DbException)
                {
                    // 同一IP的第一次访问同时到达时，后插入的一条违反主键：再记一次即为累加
                    visited = Convert.ToInt32(db.ExecuteScalar(cmd));
                }
                // int.Parse throws when VisitorLimitPerDay is missing; the result goes negative
                // once visits pass the limit.
                return int.Parse(ConfigurationManager.AppSettings["VisitorLimitPerDay"]) - visited;
            }
        }
    }
}
