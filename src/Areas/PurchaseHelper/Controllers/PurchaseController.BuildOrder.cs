/*
 * Turns a cart selection of inquiry/quotation pairs into a sale order, and quotes the freight for
 * such a selection. BuildPurchaseOrder parses the id string and loads each inquiry contract. It
 * then checks the invoice and address choices against the current user's saved records and passes
 * everything to buildTemplate. buildTemplate appends per-supplier freight lines, spreads coupon
 * amounts over eligible items and flattens the result into a SaleOrderTemplateViewModel for the
 * inquiry service. GetFreight parses the same id format but only sums supplier freight for an
 * address.
 */
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.ViewModels.Enum;
using Com.ZenmeTro.Utils;
using LitJson;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        /// <summary>
        /// 购物车，生成订单
        /// </summary>
        /// <param name="id">例：289117|205123-289066|213542-289531|185082    inquiry|quotation</param>
        [HttpPost]
        public ActionResult BuildPurchaseOrder(string id, int InvoiceTypeId, long RecipientAddressId, long InvoiceId, string CouponsStr)
        {
            // Pairs are separated by "-" and each pair is "inquiryId|quotationId"; a pair that
            // does not split into exactly two parts is silently skipped, while a non-numeric part
            // makes long.Parse throw.
            var arr = id.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            var quatationIds = new List<long>(arr.Length);
            var list = new List<InquiryContractViewModel>(arr.Length);
            foreach (var item in arr)
            {
                var st = item.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (st.Length == 2)
                {
                    var inquiryId = long.Parse(st[0]);
                    var quatationId = long.Parse(st[1]);
                    var o = _InquiryService.GetInquiryContract(inquiryId, quatationId);
                    // All is used only to visit every quotation: a quotation counts as direct sale
                    // only when it has a direct supplier name and its quotation supplier name is
                    // not the fixed preferred-merchant literal.
                    o?.QuotationContract.All(p =>
                    {
                        p.IsDirectSalesSupply = (string.IsNullOrEmpty(p.DirectSupplierName) || p.SupplierNameOfQuatation == "采购帮优选商家") ? false : true;
                        return true;
                    });
                    quatationIds.Add(quatationId);
                    // Only contracts that exist, have a positive Id and carry at least one
                    // quotation reach the order; if none qualify, validation below rejects the
                    // request.
                    if (o != null && o.Id > 0 && o.QuotationContract.Count > 0)
                    {
                        list.Add(o);
                    }
                }
            }


            GoodsRecipientAddressViewModel address = null;
            InvoiceViewModel invoice = null;

            // Every failed check adds its own message and clears valid, so the caller gets all
            // problems at once instead of just the first.
            var msgList = new List<string>();
            var valid = true;

            if (list == null || list.Count <= 0)
            {
                msgList.Add("错误询价信息");
                valid = false;
            }

            if (InvoiceTypeId <= 0)
            {
                msgList.Add("请选择发票类型");
                valid = false;
            }
            else
            {
                // Billing info is required only for invoice types other than the no-invoice type;
                // otherwise invoice stays null and is passed on as null.
                if (InvoiceTypeId != (int)InvoiceTypeEnum.不开发票)
                {
                    if (InvoiceId <= 0)
                    {
                        msgList.Add("请选择开票信息");
                        valid = false;
                    }
                    else
                    {
                        // The chosen billing record must belong to the current user; an id that is
                        // not in this user's list is treated as an invalid choice.
                        var invoices = _InvoiceService.Get(UserName);
                        invoice = invoices.FirstOrDefault(o => o.PurchaseHelperBillingInfoID == InvoiceId);
                        if (invoice == null)
                        {
                            msgList.Add("选择开票信息有误");
                            valid = false;
                        }
                    }
                }
            }



            if (RecipientAddressId <= 0)
            {
                msgList.Add("请选择收货地址");
                valid = false;

            }
            else
            {
                // As with invoices, the address is looked up only among the current user's saved
                // addresses.
                var addresses = _IGoodsRecipientAddressService.GetAll(UserName);
                address = addresses.FirstOrDefault(o => o.Id == RecipientAddressId);
                if (address == null)
                {
                    msgList.Add("选择收货地址有误");
                    valid = false;
                }
                else
                {
                    // An address without a county is reported with the same message as a missing
                    // address.
                    if (address.CountyID <= 0)
                    {
                        msgList.Add("请选择收货地址");
                        valid = false;
                    }

                }

            }
            if (valid == false)
            {
                // Messages are joined with HTML line breaks, and code -1 marks failure for the
                // client.
                return new CommonJsonResult(-1, string.Join("<br />", msgList));
            }
            // These lists name brands and brand product packages that ordinary coupons may not be
            // applied to; buildTemplate uses them when choosing eligible direct-sale lines.
            var NoUseCouponBrandIdList = _marketingCouponService.GetNoUseCouponBrandId(UserName);
            var NoUseCouponPackageIdList = _marketingCouponService.GetNoUseCouponBrandProductPackageId();
            var postData = buildTemplate(list, address, invoice, InvoiceTypeId, CouponsStr, NoUseCouponBrandIdList, NoUseCouponPackageIdList);
            // Only the order submission is guarded; on failure the full template and the exception
            // are logged, and the client gets a generic error.
            try
            {
                _InquiryService.BuildSaleOrderByInquiryByWebSite(postData, UserName);
                return new CommonJsonResult(0, "");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder("BuildOrder", "原始数据", JsonConvert.SerializeObject(postData));
                LogHelper.WriteLogForFolder("BuildOrder", "生成订单异常", ex.ToString());
                return new CommonJsonResult(-1, "生成订单异常");
            }
        }

        /// <summary>
        /// Builds the order payload. The contracts list is modified in place: freight contracts are
        /// appended and item discount prices are rewritten. The address is flagged as current.
        /// Callers must pass a non-null address, and each contract must have a quotation with at
        /// least one item.
        /// </summary>
        public SaleOrderTemplateViewModel buildTemplate(List<InquiryContractViewModel> inquiryContracts,
            GoodsRecipientAddressViewModel address, InvoiceViewModel invoice, int InvoiceTypeId,
            string CouponsStr,
            List<NoUseCoupon> NoUseCouponBrandIdList,
            List<NoUseCoupon> NoUseCouponPackageIdList
            )
        {
            var saleCompanyId = "";

            // The freight lookup receives the first item id of each contract's first quotation,
            // joined by "-", and this is computed before freight contracts are appended.
            var itemids = string.Join("-", inquiryContracts.Select(o => o.QuotationContract.FirstOrDefault().Items.FirstOrDefault().Id).ToArray());
            var freighList = this._InquiryService.GetSupplierFreight(itemids, address.Id);

            //把每个供应商的运费加到inquiryContracts
            foreach (var item in freighList)
            {
                // Each tuple is (supplier name, freight amount); a zero or negative amount adds no
                // line.
                if (item.Item2 > 0)
                {
                    // Freight becomes a synthetic one-unit contract owned by the buyer, with one
                    // direct-sale quotation from that supplier priced at the freight amount, so it
                    // flows through coupon allocation and output like any product.
                    var inquiryContract = new InquiryContractViewModel()
                    {
                        ProductName = "运费",
                        Owner = UserName,
                        QuotationContract = new List<QuotationContractViewModel>(),
                        Items = new List<ItemOfInquiryContractViewModel>() { new ItemOfInquiryContractViewModel { Number = 1, Unit = new PackAgeUnitOfInquiryProductViewModel(1, "g"), } },
                    };
                    var q = new QuotationContractViewModel
                    {
                        Owner = item.Item1,
                        SupplierNameOfQuatation = item.Item1,
                        DirectSupplierName = item.Item1,
                        IsDirectSalesSupply = true,
                        DelieryWay = new DelieryWayOfInquiryViewModel(1, ""),
                        Items = new List<ItemsOfQuotationContractViewModel>(),
                    };
                    inquiryContract.QuotationContract.Add(q);
                    q.Items.Add(new ItemsOfQuotationContractViewModel
                    {
                        Currency = "",
                        DeliveryDay = 0,
                        Number = 1,
                        Price = item.Item2,
                        DisCountPrice = item.Item2,
                        Qty = 1,
                        IsTax = true,
                        PackAgeUnitOfInquiryProduct = new PackAgeUnitOfInquiryProductViewModel(1, "g"),
                    });
                    inquiryContracts.Add(inquiryContract);
                }
            }
            //初始化每个询单多项 DisCountPrice = Price
            inquiryContracts.ForEach(o => o.QuotationContract.FirstOrDefault().Items.All(p =>
            {
                p.DisCountPrice = p.Price;
                return true;
            }));
            // The split uses the flag set in BuildPurchaseOrder, or true for freight lines, so
            // freight always falls in the direct-sale group.
            var directSalesInquiries = inquiryContracts.FindAll(o => o.QuotationContract.FirstOrDefault().IsDirectSalesSupply == true);//自售供应商的询价单（含运费）
            var platformInquiries = inquiryContracts.FindAll(o => o.QuotationContract.FirstOrDefault().IsDirectSalesSupply == false); //平台供应商的询价单


            var coupons = new List<MarketingCouponForCustomerViewModel>();
            // An empty coupon string means no coupons; otherwise it must be a JSON array of coupon
            // view models.
            if (!string.IsNullOrEmpty(CouponsStr))
                coupons = JsonConvert.DeserializeObject<List<MarketingCouponForCustomerViewModel>>(CouponsStr);

            var saleOrderTemplate = new SaleOrderTemplateViewModel
            {
                GoodsRecipientAddress = new List<GoodsRecipientAddressViewModel>(),
                Inquirys = new List<InquiryAndQuatationViewModel>(),
                Invoice = invoice,
                InvoiceType = new InvoiceTypeOfInquiryViewModel(InvoiceTypeId, "", 0),
                User = this.UserName,
                InvoiceList = new List<InvoiceViewModel>(),
                SaleCompanyId = saleCompanyId,
                SaleCompanyName = "",
            };
            address.Current = true;
            saleOrderTemplate.GoodsRecipientAddress.Add(address);

            // Maps a quotation item id to the coupons that actually took money off it, used later
            // to attach coupon details to discounted items.
            Dictionary<long, List<MarketingCouponForCustomerViewModel>> couponsList = new Dictionary<long, List<MarketingCouponForCustomerViewModel>>();
            foreach (var item in coupons)
            {
                // For each coupon, the eligible contracts and the sum of all their quotation item
                // prices, which is the base for splitting the coupon amount.
                decimal TotalPriceForCoupons = 0;
                List<InquiryContractViewModel> inquirys = new List<InquiryContractViewModel>();
                // OneBrand or TwoBrand coupons draw from direct-sale contracts; OneBrand also
                // matches the supplier block below, so it can cover both groups.
                if (EnumHelper.GetEnumList<BusinessModeEnum>(item.BusinessMode).Contains(BusinessModeEnum.OneBrand)
                || EnumHelper.GetEnumList<BusinessModeEnum>(item.BusinessMode).Contains(BusinessModeEnum.TwoBrand))//只限定品牌的优惠券礼品卡
                {
                    foreach (var inquiry in directSalesInquiries)
                    {
                        var NoUseCouponBrandId = NoUseCouponBrandIdList.Find(b => b.BrandId == inquiry.BrandId);
                        var NoUseCouponPackageId = NoUseCouponPackageIdList.Find(p => p.BrandProductPackageId == inquiry.BrandProductPackageId);
                        bool canUseCoupon = false;
                        // A line whose brand or package is on a no-coupon list is excluded unless
                        // the coupon is a gift card.
                        if (!(NoUseCouponBrandId != null || NoUseCouponPackageId != null) || item.MarketingCouponTypeID == (int)MarketingCouponType.礼品卡)
                        {
                            canUseCoupon = true;
                        }

                        if (canUseCoupon)
                        {
                            // A coupon owned by the fixed platform owner applies to every
                            // remaining direct-sale line; any other coupon applies only to its own
                            // direct supplier's lines.
                            if (item.Owner == "sales@store.example")
                            {
                                inquirys.Add(inquiry);
                                foreach (var qItem in inquiry.QuotationContract.FirstOrDefault().Items)
                                {
                                    TotalPriceForCoupons += qItem.Price;
                                }
                            }
                            else
                            {
                                if (item.Owner == inquiry.QuotationContract.FirstOrDefault().DirectSupplierName)
                                {
                                    inquirys.Add(inquiry);
                                    foreach (var qItem in inquiry.QuotationContract.FirstOrDefault().Items)
                                    {
                                        TotalPriceForCoupons += qItem.Price;
                                    }
                                }
                            }
                        }
                    }
                    // Sorting by first-item price, highest first, decides which line is last and
                    // so receives the rounding remainder.
                    inquirys = inquirys.OrderByDescending(o => o.QuotationContract.FirstOrDefault().Items.FirstOrDefault().Price).ToList();
                }
                if (EnumHelper.GetEnumList<BusinessModeEnum>(item.BusinessMode).Contains(BusinessModeEnum.OneBrand)
                    || EnumHelper.GetEnumList<BusinessModeEnum>(item.BusinessMode).Contains(BusinessModeEnum.TwoSupplier))//只限定供应商的优惠券礼品卡
                {
                    foreach (var inquiry in platformInquiries)
                    {
                        if (item.Owner == "sales@store.example")
                        {
                            inquirys.Add(inquiry);
                            foreach (var qItem in inquiry.QuotationContract.FirstOrDefault().Items)
                            {
                                TotalPriceForCoupons += qItem.Price;
                            }
                        }
                        else
                        {
                            // For platform lines the coupon owner is matched against the quotation
                            // Owner instead of the direct supplier name.
                            if (item.Owner == inquiry.QuotationContract.FirstOrDefault().Owner)
                            {
                                inquirys.Add(inquiry);
                                foreach (var qItem in inquiry.QuotationContract.FirstOrDefault().Items)
                                {
                                    TotalPriceForCoupons += qItem.Price;
                                }
                            }
                        }
                    }
                    // Re-sorting here orders the combined list when a OneBrand coupon collected
                    // lines from both groups.
                    inquirys = inquirys.OrderByDescending(o => o.QuotationContract.FirstOrDefault().Items.FirstOrDefault().Price).ToList();
                }
                var CouponAmountMoney = item.CouponAmountMoney;
                var index = 1;
                foreach (var inquiry in inquirys)
                {
                    var itm = inquiry.QuotationContract.FirstOrDefault().Items.FirstOrDefault();
                    decimal value = 0;
                    if (itm.Price > 0)
                    {
                        // Each line except the last gets the floor of its price share and the last
                        // gets whatever remains; coupon 100 over prices 300 and 200 gives
                        // floor(100*300/500)=60 and then 40. The index advances only for lines
                        // priced above zero.
                        if ((index++) == inquirys.Count)
                            value = CouponAmountMoney;
                        else
                            value = Math.Floor((item.CouponAmountMoney * itm.Price / TotalPriceForCoupons));
                        // The share is capped at the line's current discounted price, which
                        // earlier coupons may already have lowered, so a price never goes below
                        // zero.
                        value = Math.Min(value, itm.DisCountPrice);
                        CouponAmountMoney -= value;
                    }

                    itm.DisCountPrice = itm.DisCountPrice - value;

                    // A coupon is recorded against an item only when it took a positive amount off
                    // that item.
                    if (value > 0)
                    {
                        if (!couponsList.ContainsKey(itm.Id))
                        {
                            couponsList.Add(itm.Id, new List<MarketingCouponForCustomerViewModel>());
                        }
                        couponsList[itm.Id].Add(item);
                    }
                }
            }


            // Every contract, freight lines included, becomes one order entry, and its Requireds
            // field joins each requested quantity with its unit name.
            foreach (var item in inquiryContracts)
            {
                var tmp = new InquiryAndQuatationViewModel
                {
                    Cas = item.Cas,
                    DeliveryTypeId = item.QuotationContract.FirstOrDefault().DelieryWay.Id,
                    DeliveryTypeName = item.QuotationContract.FirstOrDefault().DelieryWay.Name,
                    InquiryId = item.Id,
                    ProductName = item.ProductName,
                    QuatationId = item.QuotationContract.FirstOrDefault().Id,
                    SupplierName = item.QuotationContract.FirstOrDefault().SupplierNameOfQuatation,
                    UserNameOfInquirey = item.Owner,
                    UserNameOfSupplierName = item.QuotationContract.FirstOrDefault().Owner,
                    QuatationItems = new List<QuatationItemOfInquiryViewModel>(),
                    Requireds = string.Join(",", (item.Items.Select(o => o.Number.ToString() + o.Unit.Name).ToList())),
                    InquiryType = item.InquiryType
                };

                foreach (var inq in item.QuotationContract.FirstOrDefault().Items)
                {
                    var r = new QuatationItemOfInquiryViewModel
                    {
                        Currenct = true,
                        Currency = inq.Currency,
                        DeliveryDay = inq.DeliveryDay,
                        Id = inq.Id,
                        IsStock = inq.IsStock,
                        IsTax = inq.IsTax,
                        Number = inq.Number,
                        PackAge = inq.Number.ToString() + inq.PackAgeUnitOfInquiryProduct.Name,
                        Price = inq.Price,
                        DisCountPrice = inq.DisCountPrice,
                        Purity = inq.Purity,
                        Qty = inq.Qty,
                        PackAgeUnitOfInquiryProduct = new PackAgeUnitOfInquiryProductViewModel(inq.PackAgeUnitOfInquiryProduct.Id, inq.PackAgeUnitOfInquiryProduct.Name)
                    };

                    // Only items whose discounted price ended below the list price get coupon
                    // details, taken from the map filled during allocation.
                    if (inq.Price > inq.DisCountPrice) //如果有打折
                    {
                        if (r.CouponItems == null)
                        {
                            r.CouponItems = new List<MarketingCouponForCustomerViewModel>();
                        }
                        r.CouponItems.AddRange(couponsList[inq.Id]);
                    }

                    tmp.QuatationItems.Add(r);

                }
                saleOrderTemplate.Inquirys.Add(tmp);
            }

            return saleOrderTemplate;
        }

        /// <summary>
        /// 拿到运费
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public ActionResult GetFreight(string id, long PurchaseHelperGoodsRecipientAddressID)
        {
            // Uses the same "inquiryId|quotationId" format as BuildPurchaseOrder but keeps only
            // the quotation ids; malformed pairs are skipped.
            var arr = id.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            var quatationIds = new List<long>(arr.Length);
            foreach (var item in arr)
            {
                var st = item.Split(new[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                if (st.Length == 2)
                {
                    long quatationId = long.Parse(st[1]);
                    quatationIds.Add(quatationId);
                }
            }
            string idsStr = string.Join("-", quatationIds);
            var freighList = this._InquiryService.GetSupplierFreight(idsStr, PurchaseHelperGoodsRecipientAddressID);
            // Returns the total freight across all suppliers as plain text rather than JSON; an
            // empty result gives 0.
            var s = freighList.Sum(o => o.Item2);
            return Content(s.ToString());
        }
    }
}
