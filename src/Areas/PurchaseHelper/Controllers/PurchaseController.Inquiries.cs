/*
 * Serves a buyer's inquiry pages. It has two views, for quoted and for pending inquiries, plus
 * POST actions that return their lists as JSON, cancel inquiries, accept a new inquiry and look up
 * a product name by CAS. The quoted-inquiry feed flags each item with whether a coupon applies,
 * using the user's coupon list and the brand and package exclusion lists. Submitting an inquiry
 * normalises and validates the deserialised JSON, fills in a missing product name and CB number,
 * and passes it to the inquiry service. On success, for some nationality values, it sets the
 * inquiry's role list through direct SQL helpers, based on the operator assigned to the user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Messages;
using Newtonsoft.Json;
using Com.ZenmeTro.Service.ViewModels;
using System.Web.UI;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Infrastructure.Utility.MyException;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Product;
using Com.ZenmeTro.EnterPrise;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq.Expressions;//注意要引用

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        #region 询价记录
        /// <summary>
        /// 已报价
        /// </summary>
        [NeedLogin]
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        public ActionResult AlreadyQuote(string cas = "", int page = 0)
        {
            // The model passed to the view is always null; this action only prepares coupon flags
            // in ViewBag.
            string PageAction = "AlreadyQuote";
            IList<InquiryOfQuatationViewModel> list = null;

            //优惠券最少设置金额
            IList<MarketingCouponForCustomerViewModel> ReceiveCoupon = _marketingCouponService.GetReceiveCoupons(UserName);
            // Stays 0 when the user has received no coupons, because Min throws on an empty
            // sequence. For example, received coupons with bottom amounts 100 and 50 give 50.
            decimal MinCouponBottomAmount = 0;
            if (ReceiveCoupon.Count > 0)
            {
                MinCouponBottomAmount = ReceiveCoupon.Min(o => o.BottomAmountMoney);
            }
            this.ViewBag.MinCouponBottomAmount = MinCouponBottomAmount;

            // HasCanCoupons is true only if at least one listed coupon has IsReceive false. For
            // example, three coupons that are all received give false, and so does a null or empty
            // list.
            IList<MarketingCouponViewModel> CanReceiveCouponsList = _marketingCouponService.GetMarketingCoupons(UserName);
            if (CanReceiveCouponsList != null && CanReceiveCouponsList.Count > 0)
            {
                List<MarketingCouponViewModel> CanReceiveCouponList = CanReceiveCouponsList.Where(o => o.IsReceive == false).ToList();
                if (CanReceiveCouponList != null && CanReceiveCouponList.Count > 0)
                {
                    this.ViewBag.HasCanCoupons = true;
                }
                else
                {
                    this.ViewBag.HasCanCoupons = false;
                }
            }
            else
            {
                this.ViewBag.HasCanCoupons = false;
            }
            return View(PageAction, list);
        }

        /// <summary>
        /// 待报价
        /// </summary>
        [SupportGobalization(Culture = "^(?:zh-cn|en-us|ja-jp|de-de|ko-kr)$")]
        [NeedLogin]
        public ActionResult WaitQuote(string cas = "", int page = 0)
        {
            // Like AlreadyQuote, this renders the view with a null model, but it sets no ViewBag
            // flags.
            string PageAction = "WaitQuote";
            IList<InquiryOfQuatationViewModel> list = null;
            return View(PageAction, list);
        }

        /// <summary>
        /// 获取已报价数据
        /// </summary>
        [HttpPost]
        public JsonResult GetInquiryOfQuatation(string cas,int page)
        {
            IList<InquiryOfQuatationViewModel> list;
            // Only an exact empty string selects the unfiltered overload; a null cas goes to the
            // CAS-filtered one. The page size here comes from pageSize.
            if (cas == "")
            {
                list = _InquiryService.GetInquiryOfQuatationInquiry48Hour(UserName, new PagerSetting(page, pageSize));
            }
            else
            {
                list = _InquiryService.GetInquiryOfQuatationInquiry48Hour(UserName, cas, new PagerSetting(page, pageSize));
            }
            IList<MarketingCouponViewModel> CanReceiveCouponsList = null;

            List<NoUseCoupon> NoUseCouponBrandIdList = null;
            List<NoUseCoupon> NoUseCouponPackageIdList = null;

            // The three coupon lookups run once per request, before the item loop. hasCoupon
            // depends only on the coupon list being non-empty, whether or not those coupons are
            // already received.
            CanReceiveCouponsList = _marketingCouponService.GetMarketingCoupons(UserName);
            NoUseCouponBrandIdList = _marketingCouponService.GetNoUseCouponBrandId(UserName);
            NoUseCouponPackageIdList = _marketingCouponService.GetNoUseCouponBrandProductPackageId();
            bool hasCoupon = CanReceiveCouponsList != null && CanReceiveCouponsList.Count > 0;
            Dictionary<string, bool> dicCanUse = new Dictionary<string, bool>();

            // All is used as a loop: both lambdas return true, so every inquiry and every item is
            // visited. Returning false would stop the walk early. Items are changed in place
            // before being serialised.
            list.All(o =>
             {
                 o.Items.All(oi =>
                 {
                     // An item gets HasCoupon true only when the user has coupons, the item is
                     // direct-sales supply, and neither its brand id nor its package id is in the
                     // exclusion lists. Ids are compared as strings, so a BrandId of 12 in the
                     // exclusion list matches an item BrandId of "12" and gives false.
                     if (hasCoupon && oi.IsDirectSalesSupply)
                     {
                         //品牌是否可以使用优惠券(true:可以用，false：不能用)
                         NoUseCoupon resultBrand = NoUseCouponBrandIdList.Find(p => p.BrandId.ToString() == oi.BrandId);
                         //封装包装是否可以使用优惠券（true：可以用，false：不能用）
                         NoUseCoupon resultPackage = NoUseCouponPackageIdList.Find(p => p.BrandProductPackageId.ToString() == oi.BrandProductPackageId);
                         if (resultBrand == null && resultPackage == null)
                         {
                             oi.HasCoupon = true;
                         }
                         else
                         {
                             oi.HasCoupon = false;
                         }
                     }
                     else
                     {
                         oi.HasCoupon = false;
                     }

                     return true;
                 });
                 return true;
             });

            return Json(list);
        }

        /// <summary>
        /// 获取报价数据
        /// </summary>
        [HttpPost]
        public JsonResult GetInquiryOfWaitQuatation(string cas,int page)
        {
            IList<InquiryOfWaitQuationViewModel> list;
            if (cas == "")
            {
                // Page size is fixed at 3 for pending inquiries, unlike the quoted feed.
                list = _InquiryService.GetInquiryOfWaitQuatation(UserName, new PagerSetting(page, 3));
            }
            else
            {
                list = _InquiryService.GetInquiryOfWaitQuatation(UserName, cas, new PagerSetting(page,3));
            }
            return Json(list);
        }

        /// <summary>
        /// 消除询单
        /// </summary>
        [HttpPost]
        public JsonResult CancelInquiry(string ids)
        {
            // ids is dash-separated, and empty pieces are dropped, so "15-27--30" cancels 15, 27
            // and 30, one service call each. A non-numeric piece makes long.Parse throw after the
            // earlier ids were already cancelled. "1" is returned whenever the loop completes.
            var arry = ids.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var id in arry)
            {
                _InquiryService.CancelInquiry(long.Parse(id), UserName);
            }
            return Json("1");
        }

        #endregion

        #region 添加询价
        /// <summary>
        /// 添加询价
        /// </summary>
        [NoNeedLogin]
        public ActionResult AddInquiry(string cas, string productName,string uisource)
        {
            //单位数据
            IList<Service.ViewModels.PackAgeUnitOfInquiryProductViewModel> Units = _InquiryService.GetPackAgeUnits();
            // The unit list feeds the form's unit choices.
            ViewBag.Units = Units;
            //默认地址
            var goodsRecipientAddressList = _IGoodsRecipientAddressService.GetAll(UserName);
            // The first address with Default true is used; it stays null when the user has no
            // addresses or none is marked default.
            GoodsRecipientAddressViewModel DefaultGoodsRecipientAddress = null;
            if (goodsRecipientAddressList != null && goodsRecipientAddressList.Count > 0)
            {
                DefaultGoodsRecipientAddress = goodsRecipientAddressList.FirstOrDefault(o => o.Default == true);
            }
            ViewBag.DefaultGoodsRecipientAddress = DefaultGoodsRecipientAddress;

            //产品信息
            ViewBag.cas = cas;
            ViewBag.productName = productName;
            ViewBag.uisource = uisource;

            // Anonymous visitors are allowed here and get NeedMenu false; for logged-in users
            // NeedMenu is not set by this action.
            if(string.IsNullOrEmpty(UserName))
            {
                this.ViewBag.NeedMenu = false;
            }

            return View();
        }

        /// <summary>
        /// 询价
        /// </summary>
        [HttpPost]
        public ActionResult AddInquiry(string inquiryStr)
        {
            // A logged-in user overrides InquiryOperator in the payload; an anonymous submission
            // uses the payload's InquiryOperator as the user name passed to the service.
            string userName = string.Empty;
            bool isCommit = true;
            InquiryViewModel inquiryViewModel = JsonConvert.DeserializeObject<InquiryViewModel>(inquiryStr);
            if (!string.IsNullOrEmpty(UserName))
            {
                inquiryViewModel.InquiryOperator = UserName;
                userName = UserName;
            }
            else
            {
                userName = inquiryViewModel.InquiryOperator;
            }

            //数据处理
            inquiryViewModel.ProductName = inquiryViewModel.ProductName.TrimWhiteSpace();
            inquiryViewModel.Cas = inquiryViewModel.Cas.TrimWhiteSpace();
            inquiryViewModel.Purity = inquiryViewModel.Purity.TrimWhiteSpace();
            inquiryViewModel.Remark = inquiryViewModel.Remark.TrimWhiteSpace();

            //验证
            List<string> errormsg = new List<string>();
            // CAS is checked only when given, and a valid value is replaced by its ConvertToCas
            // form. Errors accumulate instead of returning early, so the user sees every failed
            // rule at once.
            if (!string.IsNullOrEmpty(inquiryViewModel.Cas))
            {
                if (Infrastructure.Domain.ProductCas.IsCas(inquiryViewModel.Cas))
                {
                    inquiryViewModel.Cas = Infrastructure.Domain.ProductCas.ConvertToCas(inquiryViewModel.Cas);
                }
                else
                {
                    isCommit = false;
                    errormsg.Add("无效Cas");
                }
            }
            // At least one of product name and CAS is required, checked after CAS normalisation.
            if (string.IsNullOrEmpty(inquiryViewModel.ProductName) && string.IsNullOrEmpty(inquiryViewModel.Cas))
            {
                isCommit = false;
                errormsg.Add("产品名称和CAS必须两个填写一个");
            }


            string regex = @"^([0-9]+|[0-9]+\.[0-9]+)$";

            // Items must not be empty, and only Items[0] and Items[1] are checked for a zero
            // Number. If both are zero, the same message is added twice.
            if (!(inquiryViewModel.Items.Count > 0))
            {
                isCommit = false;
                errormsg.Add("请填写需求量");

            }
            if (inquiryViewModel.Items.Count > 0)
            {
                if (inquiryViewModel.Items[0].Number == 0)
                {
                    isCommit = false;
                    errormsg.Add("需求量必须大于0");
                }
            }
            if (inquiryViewModel.Items.Count > 1)
            {
                if (inquiryViewModel.Items[1].Number == 0)
                {
                    isCommit = false;
                    errormsg.Add("需求量必须大于0");
                }
            }
            // CityId -1 and InvoiceTypeId -1 mean no city or no invoice type was chosen.
            if (inquiryViewModel.CityId==-1)
            {
                isCommit = false;
                errormsg.Add("请选择地址，以便得到最好的报价");
            }
            if (inquiryViewModel.InvoiceTypeId == -1)
            {
                isCommit = false;
                errormsg.Add("请请选择发票类型");
            }
            if (!string.IsNullOrEmpty(inquiryViewModel.Remark))
            {
                // Remark is limited to 60 characters after trimming.
                if (inquiryViewModel.Remark.Length > 60)
                {
                    isCommit = false;
                    errormsg.Add("备注最多60个字符");
                }
            }
            if (!isCommit)
            {
                // Code -1 carries all messages joined with <br /> for display as HTML.
                return new CommonJsonResult(-1, string.Join("<br />", errormsg));
            }

            try
            {
                // The product name is filled from the CAS only when the name was left blank. The
                // CB number is looked up from CAS and name only when the client sent none.
                if (string.IsNullOrEmpty(inquiryViewModel.ProductName) && !string.IsNullOrEmpty(inquiryViewModel.Cas))
                {
                    inquiryViewModel.ProductName = _InquiryService.GetProductNameFromCas(inquiryViewModel.Cas);
                }

                if (string.IsNullOrEmpty(inquiryViewModel.CBNumber))
                {
                    inquiryViewModel.CBNumber = _productCbnumberService.GetCBNumber(inquiryViewModel.Cas, inquiryViewModel.ProductName);
                }

                AddInquiryResponse response = _InquiryService.AddInquiry(inquiryViewModel, userName);

                // On success, a role list is assigned only when NationalityID is non-empty and not
                // "4". The first row's Operator is compared with three fixed names, each mapped to
                // a role list id. Any other operator, no row, or a null table falls back to
                // "XLBK-XS-32". The JSON then returns code 0 with the new inquiry id.
                if (response.Success)
                {
                    #region 分配中国客户到询单负责

                    #region   分配方式写死
                    if (inquiryViewModel.NationalityID != "4" && !string.IsNullOrEmpty(inquiryViewModel.NationalityID))
                    {
                        DataTable chinabuyOperatorTable = GetChinabuyOperator(userName);

                        if (chinabuyOperatorTable != null && chinabuyOperatorTable.Rows.Count > 0)
                        {
                            if (chinabuyOperatorTable.Rows[0]["Operator"].ToString() == "王晓东")
                                this.ModifyInquiryRoleListID(response.IdOfInquiry, "XLBK-XS-34");
                            else if (chinabuyOperatorTable.Rows[0]["Operator"].ToString() == "李春阳")
                                this.ModifyInquiryRoleListID(response.IdOfInquiry, "XLBK-XS-33");
                            else if (chinabuyOperatorTable.Rows[0]["Operator"].ToString() == "赵秋实")
                                this.ModifyInquiryRoleListID(response.IdOfInquiry, "XLBK-XS-32");
                            else
                                this.ModifyInquiryRoleListID(response.IdOfInquiry, "XLBK-XS-32");
                        }
                        else
                            this.ModifyInquiryRoleListID(response.IdOfInquiry, "XLBK-XS-32");

                    }
                    #endregion

                    #endregion
                    return new CommonJsonResult(0, "", response.IdOfInquiry, false);
                }
                else
                {
                    // A failed add with no message is reported as a duplicate submission of the
                    // same product.
                    if (string.IsNullOrEmpty(response.Msg))
                    {
                        return new CommonJsonResult(-1, "您已委托采购相同产品，请勿重复提交。已收到的询单会尽快给您报价。");
                    }
                    return new CommonJsonResult(-1, response.Msg);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the user and the raw JSON payload, and the client
                // gets only a generic error.
                LogHelper.WriteLogForFolder("Inquiry", "添加询价发生异常_" + UserName, ex.ToString() + "\n" + inquiryStr);
                return new CommonJsonResult(-1, "添加询价发生异常");
            }
        }
        #endregion
        #region 中国客户配询单负责人

        /// <summary>
        /// 查看中国客户的询单负责人
        /// </summary>
        public DataTable GetChinabuyOperator(string UserName)
        {
            // Returns the Operator rows for the user. On any exception it returns the empty
            // DataTable created here, so AddInquiry's row-count check falls through to the default
            // role list.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            DataTable chinabuyOperatorTable = new DataTable();
            try
            {
                using (DbCommand cmd = db.GetSqlStringCommand("SELECT Operator FROM telvalio.dbo.ChinaBuyOfOperator WHERE UserName=@UserName"))
                {
                    db.AddInParameter(cmd, "@UserName", DbType.String, UserName);
                    chinabuyOperatorTable = db.ExecuteDataSet(cmd).Tables[0];
                }
            }
            catch (Exception ex)
            {
            }
            return chinabuyOperatorTable;
        }
        /// <summary>
        /// 修改询单的rolelistid
        /// </summary>
        private void ModifyInquiryRoleListID(long InquiryID, string RoleListID)
        {
            // Sets RoleListId on the inquiry row matching the id; the id is bound as
            // DbType.String. Exceptions are swallowed, so a failed update does not change the
            // success response already chosen by AddInquiry.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            DataTable chinabuyOperatorTable = new DataTable();
            try
            {
                using (DbCommand cmd = db.GetSqlStringCommand("Update telvalio.dbo.PurchaseHelperInquireList set RoleListId=@RoleListId  WHERE PurchaseHelperInquireListID=@PurchaseHelperInquireListID"))
                {
                    db.AddInParameter(cmd, "@RoleListId", DbType.String, RoleListID);
                    db.AddInParameter(cmd, "@PurchaseHelperInquireListID", DbType.String, InquiryID);
                    db.ExecuteNonQuery(cmd);
                }
            }
            catch (Exception ex)
            {

            }
        }
        /// <summary>
        /// 查看询单负责人是否已分配到客户
        /// </summary>
        private int GetIsHaveChinaBuyOperator(string UserName)
        {
            // Counts assignment rows for the user in the operator table; the result stays 0 when
            // the query throws, after the error is logged.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            int Count = 0;
            try
            {
                using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM TelvaLio.dbo.chinabuyOfOperator WHERE UserName=@UserName"))
                {
                    db.AddInParameter(cmd, "@UserName", DbType.String, UserName);
                    Count = Convert.ToInt32(db.ExecuteScalar(cmd));
                }
                return Count;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder("查询是否分配询单负责人", "分配询单负责人", ex.ToString());
                return Count;
            }
        }

        /// <summary>
        /// The adapter wraps a command whose connection is not opened; SqlDataAdapter opens and
        /// closes a closed connection itself during Fill.
        /// </summary>
        private SqlDataAdapter GetSqlDataAdapter(string cmdText, params SqlParameter[] parameters)
        {
            SqlCommand cmd = GetSqlCommand(cmdText, parameters);
            return new SqlDataAdapter(cmd);
        }
        /// <summary>
        /// Each call builds a new SqlConnection from the "SqlServerTelvaLio" connection string. The
        /// command is plain text, and a null parameters array adds no parameters.
        /// </summary>
        private SqlCommand GetSqlCommand(string cmdText, params SqlParameter[] parameters)
        {
            SqlCommand cmd = new SqlCommand(cmdText, new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["SqlServerTelvaLio"].ConnectionString));
            cmd.CommandType = CommandType.Text;
            if (parameters != null)
            {
                foreach (SqlParameter para in parameters)
                {
                    cmd.Parameters.Add(para);
                }
            }
            return cmd;
        }
        #endregion

        /// <summary>
        /// 获取询价产品信息
        /// </summary>
        [HttpPost]
        public ActionResult GetProductNameFromCas(string cas)
        {
            // The name is returned as plain text content for the form to fill in.
            string productName = _InquiryService.GetProductNameFromCas(cas);
            return Content(productName);
        }
    }
}
