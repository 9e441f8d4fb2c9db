/*
 * Contract for coupon queries and claiming: a user's coupons, those received, those still
 * receivable, unused coupons by brand or package, and claiming one by id with a string result.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Member
{
    public interface IMarketingCouponService
    {
        IList<MarketingCouponViewModel> GetMarketingCoupons(string userName);
        List<NoUseCoupon> GetNoUseCouponBrandId(string userName);
        List<NoUseCoupon> GetNoUseCouponBrandProductPackageId();
        IList<MarketingCouponForCustomerViewModel> GetReceiveCoupons(string userName);
        IList<MarketingCouponViewModel> GetCanReceiveCoupons(string userName);
        string ReceiveCoupon(int id, string userName);
    }
}
