/*
 * Serves mobile and WeChat coupon pages for the signed-in user: listing coupons that can be
 * claimed, claiming one by id, and showing or managing those already claimed. Each list action
 * takes coupons from IMarketingCouponService for UserName and keeps only those usable on the
 * current client platform. The already-received page also rebuilds inquiry contracts from a
 * compact Id string through IInquiryService, and passes them, the no-use brand and package lists
 * and the WeChat flag through ViewBag.
 */
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.ViewModels.Enum;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.Utils.TokenValidate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.Coupon.Controllers
{
    /// <summary>
    /// The base class supplies UserName and IsWeChat, which every action reads.
    /// </summary>
    public class ReceiveController : WechatController
    {
        private readonly IMarketingCouponService _marketingCouponService;
        private readonly IInquiryService _InquiryService;

        public ReceiveController(IMarketingCouponService marketingCouponService, IInquiryService inquiryService)
        {
            _marketingCouponService = marketingCouponService;
            _InquiryService = inquiryService;
        }

        public ActionResult Index()
        {
            IList<MarketingCouponViewModel> marketingCoupons = _marketingCouponService.GetCanReceiveCoupons(UserName);
            if (marketingCoupons != null && marketingCoupons.Count > 0)
            {
                CouponUsePlatformEnum curPlat = CouponUsePlatformEnum.M;
                if (IsWeChat)
                {
                    curPlat = CouponUsePlatformEnum.Wechat;
                }
                // Keeps a coupon when the enum values EnumHelper derives from its
                // CouponUsePlatformID include All or the current platform; a request from WeChat
                // drops a coupon whose values hold only M. A null or empty list skips the filter
                // and reaches the view unchanged.
                marketingCoupons = marketingCoupons.Where(o => EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(CouponUsePlatformEnum.All) || EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(curPlat)).ToList();
            }
            return View(marketingCoupons);
        }

        /// <summary>
        /// Same as Index with the same platform filter, but the source list comes from
        /// GetMarketingCoupons.
        /// </summary>
        public ActionResult ReceiveCoupon()
        {
            IList<MarketingCouponViewModel> marketingCoupons = _marketingCouponService.GetMarketingCoupons(UserName);
            if (marketingCoupons != null && marketingCoupons.Count > 0)
            {
                CouponUsePlatformEnum curPlat = CouponUsePlatformEnum.M;
                if (IsWeChat)
                {
                    curPlat = CouponUsePlatformEnum.Wechat;
                }
                marketingCoupons = marketingCoupons.Where(o => EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(CouponUsePlatformEnum.All) || EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(curPlat)).ToList();
            }
            return View(marketingCoupons);
        }

        [HttpPost]
        public ActionResult ReceiveCoupon(int id)
        {
            // The request is rejected here, before the service is called, when UserName is null or
            // empty.
            if (string.IsNullOrEmpty(UserName))
            {
                return Json(new { Code = -1, Message = "未登录" });
            }
            // An empty or null result means success (Code 0); any other text is shown to the user
            // with Code -2.
            string result = _marketingCouponService.ReceiveCoupon(id, UserName);
            if (string.IsNullOrEmpty(result))
                return Json(new { Code = 0, Message = "领取成功" });
            else
                return Json(new { Code = -2, Message = result });
        }

        [NeedLogin]
        public ActionResult AlreadyReceivedCoupon(string Id)
        {
            // Id holds pairs joined by "-", each pair "contractId|inquiryId"; "12|34-56|78" gives
            // contract 12 with inquiry 34 and contract 56 with inquiry 78. A null or empty Id
            // yields no pairs.
            string[] idPairs = (Id ?? "").Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            List<long> inquirys = new List<long>(idPairs.Length);

            List<InquiryContractViewModel> inquirylist = new List<InquiryContractViewModel>(idPairs.Length);
            foreach (string idPair in idPairs)
            {
                // Only pairs splitting into exactly two parts are used; "12" or "1|2|3" are
                // skipped silently.
                string[] ids = idPair.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (ids.Length == 2)
                {
                    // long.Parse throws on non-numeric text, so a malformed number fails the whole
                    // request.
                    long contractId = long.Parse(ids[0]);
                    long inquiryId = long.Parse(ids[1]);
                    var inquiry = _InquiryService.GetInquiryContract(contractId, inquiryId);
                    var quotationContract = inquiry != null && inquiry.QuotationContract != null ? inquiry.QuotationContract.FirstOrDefault() : null;
                    // Only the first quotation contract is marked; it counts as direct-sales
                    // supply when it has a direct supplier name and its quotation supplier name is
                    // not the one literal excluded here.
                    if (quotationContract != null)
                        quotationContract.IsDirectSalesSupply = !string.IsNullOrEmpty(quotationContract.DirectSupplierName) && quotationContract.SupplierNameOfQuatation != "采购帮优选商家";
                    inquirys.Add(inquiryId);
                    // Inquiries that were not found, or that have an Id of 0 or less, are left out
                    // of the view data.
                    if (inquiry != null && inquiry.Id > 0)
                    {
                        inquirylist.Add(inquiry);
                    }
                }
            }
            IList<MarketingCouponForCustomerViewModel> alreadyReceivedCoupon = _marketingCouponService.GetReceiveCoupons(UserName);
            List<NoUseCoupon> noUseCouponBrandIdList = _marketingCouponService.GetNoUseCouponBrandId(UserName);
            List<NoUseCoupon> noUseCouponPackageIdList = _marketingCouponService.GetNoUseCouponBrandProductPackageId();
            ViewBag.InquiryContracts = inquirylist;
            ViewBag.NoUseCouponBrandIdList = noUseCouponBrandIdList;
            ViewBag.NoUseCouponPackageIdList = noUseCouponPackageIdList;
            ViewBag.IsWeChat = IsWeChat;
            // The platform filter runs after ViewBag is filled, so it affects only the model list.
            if (alreadyReceivedCoupon != null && alreadyReceivedCoupon.Count > 0)
            {
                CouponUsePlatformEnum curPlat = CouponUsePlatformEnum.M;
                if (IsWeChat)
                {
                    curPlat = CouponUsePlatformEnum.Wechat;
                }
                alreadyReceivedCoupon = alreadyReceivedCoupon.Where(o => EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(CouponUsePlatformEnum.All) || EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(curPlat)).ToList();
            }
            return View(alreadyReceivedCoupon);
        }

        /// <summary>
        /// Shows the claimed coupons under the same platform filter, without the inquiry or ViewBag
        /// data.
        /// </summary>
        [NeedLogin]
        public ActionResult ManageAlreadyReceivedCoupon()
        {
            IList<MarketingCouponForCustomerViewModel> alreadyReceivedCoupon = _marketingCouponService.GetReceiveCoupons(UserName);
            if (alreadyReceivedCoupon != null && alreadyReceivedCoupon.Count > 0)
            {
                CouponUsePlatformEnum curPlat = CouponUsePlatformEnum.M;
                if (IsWeChat)
                {
                    curPlat = CouponUsePlatformEnum.Wechat;
                }
                alreadyReceivedCoupon = alreadyReceivedCoupon.Where(o => EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(CouponUsePlatformEnum.All) || EnumHelper.GetEnumList<CouponUsePlatformEnum>(o.CouponUsePlatformID).Contains(curPlat)).ToList();
            }
            return View(alreadyReceivedCoupon);
        }
    }
}
