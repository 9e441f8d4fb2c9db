using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class MarketingCouponRepository : IMarketingCouponRepository
    {
        private static DataTable Query(string sql, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                if (userName != null) db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetMarketingCoupons(string userName)
        {
            return Query("SELECT MarketingCouponID, CouponName, Amount, EndTime FROM chembook.dbo.MarketingCoupon WHERE UserName=@UserName AND IsUsed=0 AND EndTime>GETDATE() ORDER BY EndTime", userName);
        }

        /// <summary>
        /// 不可用优惠券的品牌（对所有人或对该会员）
        /// </summary>
        public DataTable GetNoUseCouponBrandId(string userName)
        {
            return Query("SELECT BrandId, BrandProductPackageId FROM chembook.dbo.NoUseCoupon WHERE BrandId<>0 AND (UserName IS NULL OR UserName=@UserName)", userName);
        }

        public DataTable GetNoUseCouponBrandProductPackageId()
        {
            return Query("SELECT BrandId, BrandProductPackageId FROM chembook.dbo.NoUseCoupon WHERE BrandProductPackageId<>0", null);
        }
    }
}
