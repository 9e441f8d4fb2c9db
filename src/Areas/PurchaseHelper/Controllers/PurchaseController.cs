/*
 * Builds the data for a purchase-order confirmation page from a list of inquiry/contract id pairs
 * carried in the route id. Each pair loads an inquiry contract, and the code flags whether its
 * first quotation is direct-sales supply. The contracts are then split into a direct-sales group
 * and a platform group. Each received coupon usable on the current platform (web or WeChat) is
 * checked against both groups and counted once if either group's qualifying item prices reach its
 * minimum amount. The count, addresses, invoice data and coupon exclusion lists reach the view
 * through ViewBag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels.Enum;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        // GET: /PurchaseHelper/Purchase/

        private readonly IInquiryService _InquiryService;
        private readonly IGoodsRecipientAddressService _IGoodsRecipientAddressService;
        private readonly IInvoiceService _InvoiceService;
        private readonly IProductCbnumberService _productCbnumberService;
        private readonly ISaleOrderService _saleOrderService;
        private readonly IAutoAssignTaskService _autoAssignTaskService;
        private readonly IMarketingCouponService _marketingCouponService;
        private readonly IMemberService _memberService;
        private readonly IPaymentInstructService _paymentInstructService;
        private readonly IAccountService _accountService;
        private int pageSize = 10;
        /// <summary>
        /// Stores each injected service in a readonly field, so every action in this partial class
        /// shares the same service instances for the life of the controller.
        /// </summary>
        public PurchaseController(IInquiryService inquiryService
            , IGoodsRecipientAddressService goodsrecipientaddress
            , IInvoiceService invoice
            , IProductCbnumberService productCbnumberService
            , ISaleOrderService saleOrderService
            , IAutoAssignTaskService autoAssignTaskService
            , IMarketingCouponService marketingCouponService
            , IMemberService memberService
            , IPaymentInstructService paymentInstructService
            , IAccountService accountService)
        {
            this._InquiryService = inquiryService;
            this._IGoodsRecipientAddressService = goodsrecipientaddress;
            this._InvoiceService = invoice;
            this._productCbnumberService = productCbnumberService;
            this._saleOrderService = saleOrderService;
            this._autoAssignTaskService = autoAssignTaskService;
            this._marketingCouponService = marketingCouponService;
            this._memberService = memberService;
            this._paymentInstructService = paymentInstructService;
            this._accountService = accountService;
        }


        // GET: /Purchase/BuildPurchaseOrder/Id
        [NeedLogin]
        public ActionResult BuildPurchaseOrder(string id, bool isTax)
        {
            string viewName = "BuildPurchaseOrder";
            // The id is a dash-separated list of "inquiryId|contractId" pairs, e.g. "12|3-45|6"
            // gives ["12|3", "45|6"]. Empty entries are dropped, so a trailing or doubled dash
            // adds no pair.
            string[] inquiryIds = id.Split(new string[] {"-"},StringSplitOptions.RemoveEmptyEntries);
            List<InquiryContractViewModel> inquiryContractList = new List<InquiryContractViewModel>(inquiryIds.Length);
            foreach (var inquiryIdStr in inquiryIds)
            {
                var strs = inquiryIdStr.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                // Entries that do not split into exactly two parts are skipped without error, but
                // a non-numeric part makes long.Parse throw FormatException.
                if (strs.Length == 2)
                {
                    long inquiryId=long.Parse(strs[0]);
                    long ctId=long.Parse(strs[1]);
                    var inquiryContract = _InquiryService.GetInquiryContract(inquiryId, ctId);
                    // Only the first quotation is examined. It counts as direct-sales supply when
                    // it has a direct supplier name and its quotation supplier name is not the
                    // fixed name compared here. The groupings below rely on this flag.
                    inquiryContract.QuotationContract.FirstOrDefault().IsDirectSalesSupply = !string.IsNullOrEmpty(inquiryContract.QuotationContract.FirstOrDefault().DirectSupplierName) && inquiryContract.QuotationContract.FirstOrDefault().SupplierNameOfQuatation != "采购帮优选商家";
                    inquiryContractList.Add(inquiryContract);
                }
            }


            // Brand ids and brand product package ids listed here exclude direct-sales contracts
            // from the coupon price sums, except for gift-card coupons.
            List<NoUseCoupon> noUseCouponBrandIdList = _marketingCouponService.GetNoUseCouponBrandId(this.UserName);
            List<NoUseCoupon> noUseCouponPackageIdList = _marketingCouponService.GetNoUseCouponBrandProductPackageId();
            // Used only for the HasMarkCoupon flag. The received coupons fetched below drive the
            // usable-coupon count.
            IList<MarketingCouponViewModel> couponList = _marketingCouponService.GetMarketingCoupons(this.UserName);
            //获取询盘引起的金额
            var directSalesInquiries = inquiryContractList.Where(o => o.QuotationContract.FirstOrDefault().IsDirectSalesSupply);
            var platformInquiries = inquiryContractList.Where(o => !o.QuotationContract.FirstOrDefault().IsDirectSalesSupply);


            var couponForCustomerList = _marketingCouponService.GetReceiveCoupons(this.UserName);


            //计算可在此订单使用卡券信息
            var canUseCouponCount = 0;
            // Defaults to the web platform and switches to the WeChat mall platform when the
            // request comes from WeChat.
            CouponUsePlatformEnum curPlat = CouponUsePlatformEnum.COMMON_WEB;
            if (this.IsWeChat)
            {
                curPlat = CouponUsePlatformEnum.WXM_MALL;
            }
            if(couponForCustomerList!=null)
            {
                // Keeps only coupons whose platform flags include the all-platform value or the
                // current platform.
                couponForCustomerList = couponForCustomerList.Where(o => o.CouponUsePlatformID.GetEnumList<CouponUsePlatformEnum>().Contains(CouponUsePlatformEnum.PLATFORM)
                                    || o.CouponUsePlatformID.GetEnumList<CouponUsePlatformEnum>().Contains(curPlat)).ToList();
            }
            // Falls back to an empty list so a null result from the service yields a count of
            // zero.
            foreach (var coupon in couponForCustomerList ?? new List<MarketingCouponForCustomerViewModel>())
            {
                // Stops one coupon from being counted twice when both the product branch and the
                // platform branch qualify.
                bool isHaveCanUseCoupon = false;
                //产品
                if (coupon.BusinessMode.GetEnumList<BusinessModeEnum>().Contains(BusinessModeEnum.PLATFORM) || coupon.BusinessMode.GetEnumList<BusinessModeEnum>().Contains(BusinessModeEnum.PRODUCT_TO_PRODUCT))
                {
                    decimal priceSum = 0;
                    //计算该优惠卡券的产品金额
                    foreach (var inquiryContract in directSalesInquiries)
                    {
                        var noUseCouponBrand = noUseCouponBrandIdList.Find(b => b.BrandId == inquiryContract.BrandId);
                        var noUseCouponPackage = noUseCouponPackageIdList.Find(p => p.BrandProductPackageId == inquiryContract.BrandProductPackageId);
                        bool canUseCoupon = false;
                        // A contract is skipped when its brand or package is on an exclusion list,
                        // unless the coupon is a gift card.
                        if ((noUseCouponBrand == null && noUseCouponPackage == null) || coupon.MarketingCouponTypeID == (int)MarketingCouponType.礼品卡)
                        {
                            canUseCoupon = true; //在我有关的信息里面要是有剔除的地方就跳过去 
                        }
                        if (canUseCoupon)
                        {
                            foreach (var quotationContract in inquiryContract.QuotationContract.FirstOrDefault().Items)
                            {
                                // Coupons with this one owner value sum every item. Other coupons
                                // only sum items whose quotation's direct supplier name equals the
                                // coupon owner.
                                if (coupon.Owner == "sales@zenmetro.com")
                                {
                                    priceSum = priceSum + quotationContract.Price;
                                }
                                else
                                {
                                    if (inquiryContract.QuotationContract.FirstOrDefault().DirectSupplierName == coupon.Owner)
                                    {
                                        priceSum = priceSum + quotationContract.Price;
                                    }
                                }
                            }
                        }
                    }
                    // For example, item prices 30 and 50 give 80. The coupon counts when its
                    // minimum is 50 but not when it is 100. The priceSum > 0 test means a
                    // zero-minimum coupon still needs at least one matching item.
                    if (priceSum > 0 && priceSum >= coupon.BottomAmountMoney)
                    {
                        if (!isHaveCanUseCoupon)
                        {
                            isHaveCanUseCoupon = true;
                            canUseCouponCount = canUseCouponCount + 1;
                        }
                    }
                }
                //平台
                if (coupon.BusinessMode.GetEnumList<BusinessModeEnum>().Contains(BusinessModeEnum.PLATFORM) || coupon.BusinessMode.GetEnumList<BusinessModeEnum>().Contains(BusinessModeEnum.PRODUCT_TO_PLATFORM))
                {
                    decimal platFormPriceSum = 0;
                    // Unlike the direct-sales branch, platform contracts are not checked against
                    // the exclusion lists. Ownership is matched on the quotation Owner rather than
                    // the direct supplier name.
                    foreach (var inquiryContract in platformInquiries)
                    {
                        foreach (var quotationContract in inquiryContract.QuotationContract.FirstOrDefault().Items)
                        {
                            if (coupon.Owner == "sales@zenmetro.com")
                            {
                                platFormPriceSum = platFormPriceSum + quotationContract.Price;
                            }
                            else
                            {
                                if (inquiryContract.QuotationContract.FirstOrDefault().Owner == coupon.Owner)
                                {
                                    platFormPriceSum = platFormPriceSum + quotationContract.Price;
                                }
                            }

                        }
                    }
                    // This uses the same rule as the direct-sales branch: a positive sum that
                    // reaches the coupon's minimum amount.
                    if (platFormPriceSum > 0 && platFormPriceSum >= coupon.BottomAmountMoney)
                    {
                        // If the direct-sales branch already counted this coupon, it is not
                        // counted again.
                        if (!isHaveCanUseCoupon)
                        {
                            isHaveCanUseCoupon = true;
                            canUseCouponCount = canUseCouponCount + 1;
                        }
                    }
                }

            }

            //收获地址选择
            IList<GoodsRecipientAddressViewModel> addresses = _IGoodsRecipientAddressService.GetAll(this.UserName);

        
            ViewBag.Invoice = _InvoiceService.Get(this.UserName);

            ViewBag.IinquiryContract = inquiryContractList;
            ViewBag.Address = addresses;
            ViewBag.IsTax = isTax;
            ViewBag.CanUseCouponCount = canUseCouponCount;
            // Set to zero here; this action computes no coupon amount.
            ViewBag.CanUseCouponPrice = 0;
            // True when at least one coupon from GetMarketingCoupons passes the same platform
            // filter used for the received coupons. It is false when that list is null or nothing
            // passes.
            ViewBag.HasMarkCoupon = couponList != null && couponList.Where(o => o.CouponUsePlatformID.GetEnumList<CouponUsePlatformEnum>().Contains(CouponUsePlatformEnum.PLATFORM)
                || o.CouponUsePlatformID.GetEnumList<CouponUsePlatformEnum>().Contains(curPlat)).Count() > 0;
            ViewBag.NoUseCouponBrandIdList = noUseCouponBrandIdList;
            ViewBag.NoUseCouponPackageIdList = noUseCouponPackageIdList;
            return View(viewName);
        }
    }
}
