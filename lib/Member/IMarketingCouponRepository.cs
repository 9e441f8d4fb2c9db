using System.Data;

namespace Com.ZenmeTro.Member
{
    public interface IMarketingCouponRepository
    {
        DataTable GetReceiveCoupons(string userName);
        DataTable GetMarketingCoupons(string userName);
        DataTable GetNoUseCoupons(string userName);
    }
}
