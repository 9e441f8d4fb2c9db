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
        private const string Columns = "c.MarketingCouponID, c.Owner, c.MarketingCouponTypeID, c.CouponUsePlatformID, c.BusinessMode, c.CouponAmountMoney, c.BottomAmountMoney";

        /// <summary>
        /// 用户已领取、未使用且在有效期内的卡券
        /// </summary>
        public DataTable GetReceiveCoupons(string userName)
        {
            return Query("SELECT " + Columns + " FROM telvalio.dbo.MarketingCouponForCustomer r INNER JOIN telvalio.dbo.MarketingCoupon c ON c.MarketingCouponID=r.MarketingCouponID WHERE r.UserName=@UserName AND r.IsUsed=0 AND c.BeginDate<=@Now AND c.EndDate>=@Now", userName);
        }

        /// <summary>
        /// 有效期内的卡券，IsReceive 表示该用户是否已领取
        /// </summary>
        public DataTable GetMarketingCoupons(string userName)
        {
            return Query("SELECT " + Columns + ", CASE WHEN EXISTS (SELECT 1 FROM telvalio.dbo.MarketingCouponForCustomer r WHERE r.MarketingCouponID=c.MarketingCouponID AND r.UserName=@UserName) THEN 1 ELSE 0 END AS IsReceive FROM telvalio.dbo.MarketingCoupon c WHERE c.BeginDate<=@Now AND c.EndDate>=@Now", userName);
        }

        /// <summary>
        /// 不能使用卡券的品牌/包装（UserName 为空的对所有用户）
        /// </summary>
        public DataTable GetNoUseCoupons(string userName)
        {
            return Query("SELECT BrandId, BrandProductPackageId FROM telvalio.dbo.MarketingCouponNoUse WHERE (UserName IS NULL OR UserName=@UserName)", userName);
        }

        private static DataTable Query(string sql, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName ?? "");
                db.AddInParameter(cmd, "@Now", DbType.DateTime, DateTime.Now);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
