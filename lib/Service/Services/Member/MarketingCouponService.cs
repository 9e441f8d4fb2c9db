using System;
using System.Collections.Generic;
using System.Data;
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

        /// <summary>
        /// 会员未使用、未过期的优惠券
        /// </summary>
        public IList<MarketingCouponViewModel> GetMarketingCoupons(string userName)
        {
            IList<MarketingCouponViewModel> list = new List<MarketingCouponViewModel>();
            foreach (DataRow row in this._marketingCouponRepository.GetMarketingCoupons(userName ?? "").Rows)
            {
                list.Add(new MarketingCouponViewModel
                {
                    MarketingCouponID = Convert.ToInt32(row["MarketingCouponID"]),
                    CouponName = row["CouponName"].ToString(),
                    Amount = Convert.ToDecimal(row["Amount"]),
                    EndTime = Convert.ToDateTime(row["EndTime"])
                });
            }
            return list;
        }

        public List<NoUseCoupon> GetNoUseCouponBrandId(string userName)
        {
            return ToNoUseCoupons(this._marketingCouponRepository.GetNoUseCouponBrandId(userName ?? ""));
        }

        public List<NoUseCoupon> GetNoUseCouponBrandProductPackageId()
        {
            return ToNoUseCoupons(this._marketingCouponRepository.GetNoUseCouponBrandProductPackageId());
        }

        private static List<NoUseCoupon> ToNoUseCoupons(DataTable dt)
        {
            List<NoUseCoupon> list = new List<NoUseCoupon>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new NoUseCoupon { BrandId = Convert.ToInt32(row["BrandId"]), BrandProductPackageId = Convert.ToInt32(row["BrandProductPackageId"]) });
            }
            return list;
        }
    }
}
