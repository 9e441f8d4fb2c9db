/*
 * Handles a posted supplier inquiry. The JSON in form field "str" is deserialized, and angle
 * brackets in its free-text fields are replaced with entities. The inquiry's owner is then
 * settled: the logged-in user, an account found by the inquiry email, or a new account registered
 * under that email. The inquiry is saved, and the save result becomes a success, duplicate or
 * error JSON reply. A separate helper looks up the latest operator assigned to a user and puts
 * that operator's contact details into ViewBag, with one default set for unknown operators or
 * users with no assignment.
 */
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.ViewModels.Enterprise;
using LitJson;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MongoDB.Bson;
using MyCmn;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Http.Filters;
using System.Web.Mvc;

namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        /// <summary>
        /// 获取当前用户所属操作员
        /// </summary>
        /// <param name="UserName"></param>
        private void GetUserNameOperator(string UserName)
        {
            Database db = DatabaseFactory.CreateDatabase(Com.ZenmeTro.Infrastructure.Configurations.ConfigurationDatabase.DefaultDatabase);
            DataTable dtIdentity = new DataTable();
            try
            {
                // TOP 1 with InputTime descending picks the most recent assignment when a user has
                // several rows.
                using (System.Data.Common.DbCommand dbCommand = db.GetSqlStringCommand("select TOP 1 Operator from telvalio.dbo.ChinaBuyOfOperator where UserName=@UserName order by InputTime desc"))
                {
                    db.AddInParameter(dbCommand, "@UserName", DbType.String, UserName);
                    dtIdentity = db.ExecuteDataSet(dbCommand).Tables[0];
                    // With no row the else branch below sets the same defaults as an unrecognised
                    // operator.
                    if (dtIdentity != null && dtIdentity.Rows.Count > 0)
                    {
                        // The match is an exact string comparison, so any other value, including
                        // empty, reaches the final else.
                        if (dtIdentity.Rows[0]["Operator"].ToString() == "操作员甲")
                        {
                            ViewBag.HeadImg = "/UserProfile/img/operator-a.png";
                            ViewBag.Contact = "Lena";
                            ViewBag.WApp = "+8610000000001";
                            ViewBag.SkypeLink = "skype:live:.cid.0000000000000001?chat";
                            ViewBag.SkypeName = "service@store.example";
                        }
                        else if (dtIdentity.Rows[0]["Operator"].ToString() == "操作员乙")
                        {
                            ViewBag.HeadImg = "/images/operator-b.png";
                            ViewBag.Contact = "Mia";
                            ViewBag.WApp = "+8610000000002";
                            ViewBag.SkypeLink = "skype:live:.cid.0000000000000002?chat";
                            ViewBag.SkypeName = "+8610000000002";
                        }
                        else
                        {
                            ViewBag.HeadImg = "/images/operator-c.png";
                            ViewBag.Contact = "Ruth Lee";
                            ViewBag.WApp = "+8610000000003";
                            ViewBag.SkypeLink = "skype:live:sales_desk?chat";
                            ViewBag.SkypeName = "info@store.example";
                        }
                    }
                    else
                    {
                        // These values repeat the ones in the inner else above, so changing the
                        // default contact means editing both blocks.
                        ViewBag.HeadImg = "/images/operator-c.png";
                        ViewBag.Contact = "Ruth Lee";
                        ViewBag.WApp = "+8610000000003";
                        ViewBag.SkypeLink = "skype:live:sales_desk?chat";
                        ViewBag.SkypeName = "info@store.example";
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Marked NoNeedLogin, and the body handles both a blank UserName and a set one.
        /// </summary>
        [HttpPost]
        [NoNeedLogin]
        public JsonResult GlobalDelegateInquiryToSupplier()
        {
            string str = Request.Form["str"];
            GlobalDelegateInquiryInfo model = JsonConvert.DeserializeObject<GlobalDelegateInquiryInfo>(str);
            // A null or empty field becomes "". Otherwise "a<b>" becomes "a&lt;b&gt;" before it is
            // saved.
            model.Cas = string.IsNullOrEmpty(model.Cas) ? "" : model.Cas.Replace("<", "&lt;").Replace(">", "&gt;");
            model.PortDescribe = string.IsNullOrEmpty(model.PortDescribe) ? "" : model.PortDescribe.Replace("<", "&lt;").Replace(">", "&gt;");
            model.ProductName = string.IsNullOrEmpty(model.ProductName) ? "" : model.ProductName.Replace("<", "&lt;").Replace(">", "&gt;");
            model.Remark = string.IsNullOrEmpty(model.Remark) ? "" : model.Remark.Replace("<", "&lt;").Replace(">", "&gt;");
            // A blank UserName is treated as a visitor who is not logged in.
            if (string.IsNullOrEmpty(UserName))//代表没登陆
            {
                // The email must pass IsInquiryEmail before any account lookup or registration
                // happens.
                if (!IsInquiryEmail(model.Email))
                {
                    return new CommonJsonResult(ResultCode.Error, "邮箱格式不正确");
                }
                IList<PurchaseHelperContactViewModel> lstUserInfo = _memberService.GetTelvalioUserByEmail(model.Email);
                if (lstUserInfo != null && lstUserInfo.Count >= 1)
                {
                    // If several accounts share the email, the first returned is used.
                    PurchaseHelperContactViewModel userInfo = lstUserInfo.FirstOrDefault();
                    // The inquiry is saved under the account's Owner, not under the email typed
                    // in.
                    model.UserName = userInfo.Owner;
                    // an anonymous post only fills in a contact the account does not have yet
                    if (string.IsNullOrEmpty(userInfo.ContactName))
                    {
                        _memberService.UpdateTelvaLioContact(userInfo.Owner, model.Name);
                        _memberService.UpdateTelvaLioEmail(userInfo.Owner, model.Email);
                    }
                }
                else
                {
                    // With no matching account, the email is registered and then serves as the
                    // user name.
                    registerUser(model.Email);
                    model.UserName = model.Email;
                    _memberService.UpdateTelvaLioContact(model.Email, model.Name);
                }
            }
            else
            {
                // A logged-in user's name and email overwrite the account contact on every
                // inquiry.
                model.UserName = UserName;
                _memberService.UpdateTelvaLioContact(UserName, model.Name);
                _memberService.UpdateTelvaLioEmail(UserName, model.Email);
            }
            // A positive result is the new inquiry number and -2 means a repeat inquiry. Any other
            // value is reported as failure.
            long InquiryNo = _InquiryService.SaveInquiryToSupplier(model, model.UserName);
            if (InquiryNo > 0)
            {
                DataTable dtSupplier = _InquiryService.GetSupplierByCBSID(model.CBSID, "").Tables[0];
                // The stored inquirer name and email are read back by inquiry number and passed to
                // DistributionOperator, which reads the first row.
                DataTable dtIdentity = _InquiryService.GetIdentityByInquiryNo(InquiryNo.ToString()).Tables[0];
                DistributionOperator(dtIdentity.Rows[0]["InquiryUserName"].ToString(), dtIdentity.Rows[0]["InquiryEmail"].ToString());
                // Both the owning user name and the inquiry number are returned to the caller.
                return new CommonJsonResult(ResultCode.Success, model.UserName, InquiryNo);
            }
            else if (InquiryNo == -2)
            {
                return new CommonJsonResult(ResultCode.Duplicate, "You have already made an inquiry for the goods, we will contact you within 3 days.");
            }
            else
            {
                return new CommonJsonResult(ResultCode.Error, "fail");
            }
        }

    }
}
