/*
 * Declares coupon queries keyed by user name, each returning a DataTable, plus AddReceiveCoupon
 * taking a coupon id and returning an int.
 */
using System.Data;

namespace Com.ZenmeTro.Member
{
    public interface IMarketingCouponRepository
    {
        DataTable GetReceiveCoupons(string userName);
        DataTable GetMarketingCoupons(string userName);
        DataTable GetNoUseCoupons(string userName);
        DataTable GetCanReceiveCoupons(string userName);
        DataTable GetCouponOfReceive(int id, string userName);
        int AddReceiveCoupon(int id, string userName);
    }
}
