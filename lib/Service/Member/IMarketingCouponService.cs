using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Member
{
    public interface IMarketingCouponService
    {
        IList<MarketingCouponForCustomerViewModel> GetReceiveCoupons(string userName);
        IList<MarketingCouponViewModel> GetMarketingCoupons(string userName);
        List<NoUseCoupon> GetNoUseCouponBrandId(string userName);
        List<NoUseCoupon> GetNoUseCouponBrandProductPackageId();
    }
}
