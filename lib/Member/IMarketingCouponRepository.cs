using System.Data;

namespace Com.ZenmeTro.Member
{
    public interface IMarketingCouponRepository
    {
        DataTable GetMarketingCoupons(string userName);
        DataTable GetNoUseCouponBrandId(string userName);
        DataTable GetNoUseCouponBrandProductPackageId();
    }
}
