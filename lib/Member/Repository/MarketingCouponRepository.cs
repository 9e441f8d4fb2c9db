/*
 * Lists coupons for a user and records coupon claims. The list methods pass their SQL to a shared
 * Query helper that binds @UserName and @Now. @Now is the application server's local time, so
 * validity windows are checked against that clock. GetCouponOfReceive returns what a claim
 * decision needs: validity, the total claim count and this user's claims. AddReceiveCoupon inserts
 * the claim row as a separate command, stamped with the database clock.
 */
using System;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class MarketingCouponRepository : IMarketingCouponRepository
    {
        /// <summary>
        /// Coupon columns shared by three list queries. Each of those queries must alias the coupon
        /// table as c for these names to resolve.
        /// </summary>
        private const string Columns = "c.MarketingCouponID, c.Owner, c.MarketingCouponTypeID, c.CouponUsePlatformID, c.BusinessMode, c.CouponAmountMoney, c.BottomAmountMoney";

        /// <summary>
        /// 用户已领取、未使用且在有效期内的卡券
        /// </summary>
        public DataTable GetReceiveCoupons(string userName)
        {
            // The inner join keeps only coupons the user holds. Both date bounds are inclusive, so
            // a coupon whose EndDate equals the current moment still counts.
            return Query("SELECT " + Columns + " FROM telvalio.dbo.MarketingCouponForCustomer r INNER JOIN telvalio.dbo.MarketingCoupon c ON c.MarketingCouponID=r.MarketingCouponID WHERE r.UserName=@UserName AND r.IsUsed=0 AND c.BeginDate<=@Now AND c.EndDate>=@Now", userName);
        }

        /// <summary>
        /// 有效期内的卡券，IsReceive 表示该用户是否已领取
        /// </summary>
        public DataTable GetMarketingCoupons(string userName)
        {
            // EXISTS gives 1 even when the user has several claim rows for one coupon, so
            // IsReceive is a flag, not a count.
            return Query("SELECT " + Columns + ", CASE WHEN EXISTS (SELECT 1 FROM telvalio.dbo.MarketingCouponForCustomer r WHERE r.MarketingCouponID=c.MarketingCouponID AND r.UserName=@UserName) THEN 1 ELSE 0 END AS IsReceive FROM telvalio.dbo.MarketingCoupon c WHERE c.BeginDate<=@Now AND c.EndDate>=@Now", userName);
        }

        /// <summary>
        /// 不能使用卡券的品牌/包装（UserName 为空的对所有用户）
        /// </summary>
        public DataTable GetNoUseCoupons(string userName)
        {
            // Rows with a NULL UserName apply to every user. A null argument becomes an empty
            // string in Query, so it then matches the global rows plus any rows stored with an
            // empty UserName.
            return Query("SELECT BrandId, BrandProductPackageId FROM telvalio.dbo.MarketingCouponNoUse WHERE (UserName IS NULL OR UserName=@UserName)", userName);
        }

        private static DataTable Query(string sql, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                // A null user name is bound as an empty string, which matches only claim rows
                // whose UserName is empty.
                db.AddInParameter(cmd, "@UserName", DbType.String, userName ?? "");
                db.AddInParameter(cmd, "@Now", DbType.DateTime, DateTime.Now);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 有效期内、该用户未领取且未领完的卡券（Quantity 为空不限量）
        /// </summary>
        public DataTable GetCanReceiveCoupons(string userName)
        {
            // A NULL Quantity means no limit. Otherwise a coupon is listed while the claims across
            // all users stay below Quantity: with Quantity 100, 99 claims still show the coupon,
            // and 100 claims drop it.
            return Query("SELECT " + Columns + " FROM telvalio.dbo.MarketingCoupon c WHERE c.BeginDate<=@Now AND c.EndDate>=@Now AND NOT EXISTS (SELECT 1 FROM telvalio.dbo.MarketingCouponForCustomer r WHERE r.MarketingCouponID=c.MarketingCouponID AND r.UserName=@UserName) AND (c.Quantity IS NULL OR c.Quantity>(SELECT COUNT(*) FROM telvalio.dbo.MarketingCouponForCustomer n WHERE n.MarketingCouponID=c.MarketingCouponID)) ORDER BY c.MarketingCouponID", userName);
        }

        /// <summary>
        /// 领取前的卡券状态: 是否有效、已领数量、该用户是否已领
        /// </summary>
        public DataTable GetCouponOfReceive(int id, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // IsReceive here counts this user's claim rows instead of being a 0/1 flag. An ID with
            // no coupon row returns an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT c.MarketingCouponID, c.Quantity, CASE WHEN c.BeginDate<=@Now AND c.EndDate>=@Now THEN 1 ELSE 0 END AS IsValid, (SELECT COUNT(*) FROM telvalio.dbo.MarketingCouponForCustomer n WHERE n.MarketingCouponID=c.MarketingCouponID) AS ReceiveCount, (SELECT COUNT(*) FROM telvalio.dbo.MarketingCouponForCustomer r WHERE r.MarketingCouponID=c.MarketingCouponID AND r.UserName=@UserName) AS IsReceive FROM telvalio.dbo.MarketingCoupon c WHERE c.MarketingCouponID=@Id"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int32, id);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Now", DbType.DateTime, DateTime.Now);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// Inserts one unused claim stamped by GETDATE(). Quantity, validity and duplicates are not
        /// checked here, and the method returns 1 when the row is inserted.
        /// </summary>
        public int AddReceiveCoupon(int id, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.MarketingCouponForCustomer (MarketingCouponID, UserName, IsUsed, ReceiveTime) VALUES (@Id, @UserName, 0, GETDATE())"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int32, id);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteNonQuery(cmd);
            }
        }
    }
}
