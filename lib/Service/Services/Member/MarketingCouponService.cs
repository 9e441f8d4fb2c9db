using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class MarketingCouponService : IMarketingCouponService
    {
        private readonly IMarketingCouponRepository _marketingCouponRepository;

        public MarketingCouponService(IMarketingCouponRepository marketingCouponRepository)
        {
            this._marketingCouponRepository = marketingCouponRepository;
        }

        public IList<MarketingCouponForCustomerViewModel> GetReceiveCoupons(string userName)
        {
            return this._marketingCouponRepository.GetReceiveCoupons(userName).Rows.Cast<DataRow>()
                .Select(o => Fill(new MarketingCouponForCustomerViewModel(), o)).ToList();
        }

        public IList<MarketingCouponViewModel> GetMarketingCoupons(string userName)
        {
            return this._marketingCouponRepository.GetMarketingCoupons(userName).Rows.Cast<DataRow>()
                .Select(o =>
                {
                    var coupon = Fill(new MarketingCouponViewModel(), o);
                    coupon.IsReceive = Convert.ToInt32(o["IsReceive"]) == 1;
                    return coupon;
                }).ToList();
        }

        public List<NoUseCoupon> GetNoUseCouponBrandId(string userName)
        {
            return this._marketingCouponRepository.GetNoUseCoupons(userName).Rows.Cast<DataRow>()
                .Where(o => Convert.ToInt64(o["BrandId"]) > 0)
                .Select(o => new NoUseCoupon { BrandId = Convert.ToInt64(o["BrandId"]) }).ToList();
        }

        public List<NoUseCoupon> GetNoUseCouponBrandProductPackageId()
        {
            return this._marketingCouponRepository.GetNoUseCoupons(null).Rows.Cast<DataRow>()
                .Where(o => Convert.ToInt64(o["BrandProductPackageId"]) > 0)
                .Select(o => new NoUseCoupon { BrandProductPackageId = Convert.ToInt64(o["BrandProductPackageId"]) }).ToList();
        }

        private static T Fill<T>(T coupon, DataRow row) where T : MarketingCouponViewModel
        {
            coupon.Id = Convert.ToInt64(row["MarketingCouponID"]);
            coupon.Owner = row["Owner"].ToString();
            coupon.MarketingCouponTypeID = Convert.ToInt32(row["MarketingCouponTypeID"]);
            coupon.CouponUsePlatformID = Convert.ToInt32(row["CouponUsePlatformID"]);
            coupon.BusinessMode = Convert.ToInt32(row["BusinessMode"]);
            coupon.CouponAmountMoney = Convert.ToDecimal(row["CouponAmountMoney"]);
            coupon.BottomAmountMoney = Convert.ToDecimal(row["BottomAmountMoney"]);
            return coupon;
        }
    }
}
