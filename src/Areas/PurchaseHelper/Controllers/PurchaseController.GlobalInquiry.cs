/*
 * Receives product inquiries, either as one JSON form field or as separate form values, and
 * escapes angle brackets in the free-text fields. It then decides which account owns each inquiry:
 * the current login, an existing account found by email, or a newly registered one. The inquiry is
 * saved through the inquiry service. registerUser creates an account with a random password, mails
 * the credentials, signs the user in and may bind the current WeChat user. After a JSON inquiry is
 * saved, DistributionOperator assigns the inquirer to one of three operators in turn, using the
 * newest row of a distribution-records table as state shared between requests.
 */
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.M.Model;
using Com.ZenmeTro.M.Model.MongodbModel;
using Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Models;
using Com.ZenmeTro.M.WebStore.Areas.Common.Tools;
using Com.ZenmeTro.M.WebStore.Areas.ConfEnterprise.Models;
using Com.ZenmeTro.M.WebStore.Areas.Customer.Models;
using Com.ZenmeTro.M.WebStore.Areas.Interactive.model;
using Com.ZenmeTro.M.WebStore.Areas.Interactive.WXBusiness;
using Com.ZenmeTro.M.WebStore.Areas.Monitor.Controllers;
using Com.ZenmeTro.M.WebStore.Areas.Monitor.Logic.Tools;
using Com.ZenmeTro.M.WebStore.Areas.Monitor.Models;
using Com.ZenmeTro.M.WebStore.Helpers;
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.M.WebStore.App_Start;
using Com.ZenmeTro.Member.Repository;
using Com.ZenmeTro.Member.ViewModels.QueryParamModel;
using Com.ZenmeTro.MemberManagement;
using Com.ZenmeTro.PaymentManagement;
using Com.ZenmeTro.PaymentManagement.ViewModels.DomainModel;
using Com.ZenmeTro.PaymentManagement.ViewModels.QueryParamModel;
using Com.ZenmeTro.Product;
using Com.ZenmeTro.Product.Repository;
using Com.ZenmeTro.Product.ViewModels.DomainModel;
using Com.ZenmeTro.Product.ViewModels.QueryParamModel;
using Com.ZenmeTro.Product.ViewModels.ViewModel;
using Com.ZenmeTro.Service;
using Com.ZenmeTro.Service.Common;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Supplier.Management;
using Com.ZenmeTro.Transaction;
using Com.ZenmeTro.Transaction.FI;
using Com.ZenmeTro.Transaction.Repository;
using Com.ZenmeTro.Transaction.ViewModels.DomainModel;
using Com.ZenmeTro.Utils;
using Com.ZenmeTro.WPInterface;
using AutoMapper;
using LitJson;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Microsoft.Practices.EnterpriseLibrary.Data;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using MongoDB.Bson.Serialization.Serializers;
using MongoDB.Driver;
using Newtonsoft.Json;
using StructureMap;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Configuration;
using System.Web.Mvc;
using System.Web.Security;
using Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers;
using System.IO.Compression;
using Com.ZenmeTro.M.WebStore.Areas.ProductCenter.Models;
namespace Com.ZenmeTro.M.WebStore.Areas.PurchaseHelper.Controllers
{
    public partial class PurchaseController : WechatController
    {
        [HttpPost]
        [NoNeedLogin]
        public JsonResult GlobalDelegateInquiry()
        {
            // The whole inquiry arrives as one JSON string in the "str" form field and is
            // deserialized before any check runs.
            string str = Request.Form["str"];
            GlobalDelegateInquiryInfo info = Newtonsoft.Json.JsonConvert.DeserializeObject<GlobalDelegateInquiryInfo>(str);
            // Angle brackets in the four free-text fields become HTML entities, so "<b>" turns
            // into "&lt;b&gt;"; null or empty values become "" so later code can treat them as
            // strings.
            info.Cas = (string.IsNullOrEmpty(info.Cas) ? "" : info.Cas.Replace("<", "&lt;").Replace(">", "&gt;"));
            info.PortDescribe = (string.IsNullOrEmpty(info.PortDescribe) ? "" : info.PortDescribe.Replace("<", "&lt;").Replace(">", "&gt;"));
            info.ProductName = (string.IsNullOrEmpty(info.ProductName) ? "" : info.ProductName.Replace("<", "&lt;").Replace(">", "&gt;"));
            info.Remark = (string.IsNullOrEmpty(info.Remark) ? "" : info.Remark.Replace("<", "&lt;").Replace(">", "&gt;"));
            // Every inquiry from this action is filed under the same fixed CBSID, which is also
            // the key used below to look up suppliers.
            info.CBSID = "13077";
            // A client with no CB number can send the literal text "undefined"; clearing it lets
            // the lookup below run.
            if (info.CBNumber == "undefined")
            {
                info.CBNumber = "";
            }
            if (string.IsNullOrEmpty(info.CBNumber))
            {
                // When no CB number is given, one is looked up from the CAS number and the product
                // name.
                info.CBNumber = _productCbnumberService.GetCBNumber(info.Cas, info.ProductName);
            }

            // The owning account is chosen in one of three ways: anonymous with a known email,
            // anonymous with an unknown email (which registers a new account), or logged in.
            if (string.IsNullOrEmpty(UserName))
            {
                // Only anonymous posts have their email validated; a logged-in user's email is
                // stored as given.
                if (!IsInquiryEmail(info.Email))
                {
                    return new CommonJsonResult(ResultCode.Error, "邮箱格式不正确");
                }
                var telvaliouser = _memberService.GetTelvalioUserByEmail(info.Email);
                if (telvaliouser != null && telvaliouser.Count >= 1)
                {
                    Service.ViewModels.PurchaseHelperContactViewModel userInfo = telvaliouser.FirstOrDefault();

                    // The first account found for the email owns the inquiry.
                    info.UserName = userInfo.Owner;
                    // an anonymous post only fills in a contact the account does not have yet
                    if (string.IsNullOrEmpty(userInfo.ContactName))
                    {
                        _memberService.UpdateTelvaLioContact(userInfo.Owner, info.Name);
                        _memberService.UpdateTelvaLioEmail(userInfo.Owner, info.Email);
                    }
                }
                else
                {
                    // registerUser reports no outcome, so the inquiry is attributed to the email
                    // whether or not registration succeeded.
                    registerUser(info.Email);
                    info.UserName = info.Email;
                    _memberService.UpdateTelvaLioContact(info.Email, info.Name);
                }
            }
            else
            {
                // For a logged-in user, the stored contact name and email are overwritten on every
                // inquiry.
                info.UserName = UserName;
                _memberService.UpdateTelvaLioContact(UserName, info.Name);
                _memberService.UpdateTelvaLioEmail(UserName, info.Email);
            }

            // A positive result is the new inquiry number, -2 means the same inquiry was already
            // made, and any other value is reported as a failure.
            long result = _InquiryService.SaveInquiryToSupplier(info, (string.IsNullOrEmpty(info.UserName) ? UserName : info.UserName));

            if (result > 0)
            {
                var supplierinfos = _InquiryService.GetSupplierByCBSID(info.CBSID, "").Tables[0];
                // The inquiry number is used to read back the stored inquirer name and email;
                // Rows[0] requires the saved inquiry to be found.
                var identity = _InquiryService.GetIdentityByInquiryNo(result.ToString()).Tables[0];

                // Operator assignment runs only in this action; DeletegateInquiryNoSession_EN
                // saves inquiries without it.
                DistributionOperator(identity.Rows[0]["InquiryUserName"].ToString(), identity.Rows[0]["InquiryEmail"].ToString());
                // The success payload carries the resolved account name and the inquiry number.
                return new CommonJsonResult(ResultCode.Success, info.UserName, result);
            }
            else
            {
                if (result == -2)
                {
                    return new CommonJsonResult(ResultCode.Duplicate, "You have already made an inquiry for the goods, we will contact you within 3 days.");
                }
                else
                {
                    return new CommonJsonResult(ResultCode.Error, "fail");
                }
            }
        }

        [HttpPost]
        [NoNeedLogin]
        public ActionResult DeletegateInquiryNoSession_EN(string Cas, string ProductName, string Remark,
            string Email, string UISource, decimal Quantity, int PackageUnitId)
        {
            // Email problems are collected as messages and, when they block the request, are
            // returned joined with "<br />".
            List<string> Listerror = new List<string>();
            if (string.IsNullOrWhiteSpace(Email))
            {
                Listerror.Add("邮箱不能为空");
            }
            else
            {
                if (Email.Length > 80)
                {
                    Listerror.Add("邮箱长度不能超过80");
                }
                else
                {
                    // Same pattern as IsInquiryEmail: a local part of allowed characters, then
                    // dot-separated domain labels of 1 to 63 letters, digits or inner hyphens. For
                    // example, "a.b@x-y.com" matches and "a@-x.com" does not.
                    Regex emailRegex = new Regex(@"^[a-zA-Z0-9.!#$%&'*+\/=?^_`{|}~-]+@[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?(?:\.[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*$");
                    if (!emailRegex.IsMatch(Email))
                    {
                        Listerror.Add("邮箱格式不正确");
                    }
                }
            }

            GlobalDelegateInquiryInfo info = new GlobalDelegateInquiryInfo();
            info.Cas = (string.IsNullOrEmpty(Cas) ? "" : Cas.Replace("<", "&lt;").Replace(">", "&gt;"));
            info.ProductName = (string.IsNullOrEmpty(ProductName) ? "" : ProductName.Replace("<", "&lt;").Replace(">", "&gt;"));
            info.Remark = (string.IsNullOrEmpty(Remark) ? "" : Remark.Replace("<", "&lt;").Replace(">", "&gt;"));
            info.InquirySource = UISource;
            // The quantity is stored as text, so 2.5 becomes "2.5" under the current culture.
            info.Number = Quantity.ToString();
            info.Unit = PackageUnitId;
            info.CBSID = "13077";
            // With no CB number set, one is looked up from the CAS number and the product name.
            if (string.IsNullOrEmpty(info.CBNumber))
            {
                info.CBNumber = _productCbnumberService.GetCBNumber(info.Cas, info.ProductName);
            }
            // A logged-in user skips the email errors entirely; they only stop anonymous requests.
            if (!string.IsNullOrEmpty(UserName))
            {
                info.UserName = UserName;
            }
            else
            {
                if (Listerror.Count > 0)
                {
                    return Content(string.Join("<br />", Listerror));
                }
                var telvaliouser = _memberService.GetTelvalioUserByEmail(Email);
                if (telvaliouser != null && telvaliouser.Count >= 1)
                {
                    // Unlike GlobalDelegateInquiry, this does not update the contact name or email
                    // on the found account.
                    info.UserName = telvaliouser.FirstOrDefault().Owner;
                }
            }

            // Reached by anonymous requests whose email matched no account; a new account is
            // registered with the email as its login name.
            if (string.IsNullOrEmpty(info.UserName))
            {
                registerUser(Email);
                info.UserName = Email;
            }

            // The result codes mean the same as in GlobalDelegateInquiry, but the replies here are
            // plain text.
            long result = _InquiryService.SaveInquiryToSupplier(info, (string.IsNullOrEmpty(info.UserName) ? UserName : info.UserName));

            if (result > 0)
            {
                return Content("success");
            }
            else
            {
                if (result == -2)
                {
                    return Content("You have already made an inquiry for the goods, we will contact you within 3 days.");
                }
                else
                {
                    return Content("fail");
                }
            }
        }

        /// <summary>
        /// 匿名询价的邮箱: 不为空, 不超过80, 格式同 DeletegateInquiryNoSession_EN 的检查
        /// </summary>
        private static bool IsInquiryEmail(string email)
        {
            // Returns false for a null, blank or over-80-character email before the regex runs.
            return !string.IsNullOrWhiteSpace(email) && email.Length <= 80 && Regex.IsMatch(email, @"^[a-zA-Z0-9.!#$%&'*+\/=?^_`{|}~-]+@[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?(?:\.[a-zA-Z0-9](?:[a-zA-Z0-9-]{0,61}[a-zA-Z0-9])?)*$");
        }

        private void registerUser(string Email)
        {
            // Four random bytes form the seed; masking with int.MaxValue clears the sign bit,
            // which keeps the seed in 0..2147483647.
            byte[] seedBytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(seedBytes);
            }
            string password = App_Start.Tools.GetUserPassword(BitConverter.ToInt32(seedBytes, 0) & int.MaxValue);
            // The arguments are the login name, the MD5 hash of the password made by
            // FormsAuthentication, the plain password, null, and the email.
            int result = _accountService.Register(
                Email
                , FormsAuthentication.HashPasswordForStoringInConfigFile(password, "md5")
                , password
                , null
                , Email);
            // Only 100 counts as success; any other code sends no mail, signs no one in and
            // returns silently, so the caller cannot tell that registration failed.
            if (result == 100)
            {
                //邮件注册成功通知客户
                string sbody = "Dear Customer" + Email + ", Congratulations on your registration on the ZenmeTro website!<br/>";
                sbody += " Your registration information is as follows:<br/>";
                sbody += "Member login name:" + Email + "<br/>";
                sbody += "Member login password:" + password + "<br />";
                App_Start.Tools.NetMailSend(Email, Email, "registration success", sbody, "");

                // Signs the new user in for this and later requests, then binds the current WeChat
                // user to the account only if that user is subscribed (subscribe == 1) and has an
                // openid.
                SetLoginCookie(Email);
                CustomUserSession.ReLogin(Email);
                if (wxuser != null && wxuser.subscribe == 1 && !string.IsNullOrEmpty(wxuser.openid))
                {
                    _accountService.BindWeiXinUserEn(OpenId, Email);
                }
            }
        }

        /// <summary>
        /// 获取所有的包装单位
        /// </summary>
        /// <returns></returns>
        public ActionResult GetPackageUnits()
        {
            // The list is serialized to JSON text and returned through Content rather than as a
            // JsonResult.
            var packageUnit = _InquiryService.GetPackAgeUnits();
            return Content(JsonConvert.SerializeObject(packageUnit));
        }
        public ActionResult GetProductENameByCAS(string cas)
        {
            // The English name is returned as plain text.
            string EnName = _InquiryService.GetProductENameByCAS(cas);
            return Content(EnName);
        }

        private void DistributionOperator(string UserName, string InquiryEmail)
        {
            //将询单负责人按顺序写入数据库
            var CountRecords = GetInquiryRecords();
            // An empty distribution table gets a first record with RowNumber 1, so the rotation
            // has a starting point.
            if (CountRecords <= 0)
            {
                InsertInquiryRecords(1, "李明");
            }

            // The newest record by InputTime gives the slot assigned last, and the next slot in
            // the cycle 1 → 2 → 3 → 1 is used. For example, a latest RowNumber of 2 assigns the
            // slot-3 operator and records 3.
            var Records = GetInquiryRecordsInfo();
            if (Records != null && Records.Rows.Count > 0)
            {
                if (Records.Rows[0]["RowNumber"].ToString() == "1")
                {
                    // An inquirer who already has an operator is not reassigned and no record is
                    // written, so the rotation does not advance.
                    if (GetIsHaveChinaBuyOperator(UserName) <= 0)
                    {
                        InsertChinaBuyOperator(InquiryEmail, "王芳", UserName);
                        InsertInquiryRecords(2, "王芳");
                    }
                }
                else if (Records.Rows[0]["RowNumber"].ToString() == "2")
                {
                    if (GetIsHaveChinaBuyOperator(UserName) <= 0)
                    {
                        InsertChinaBuyOperator(InquiryEmail, "赵强", UserName);
                        InsertInquiryRecords(3, "赵强");
                    }
                }
                else if (Records.Rows[0]["RowNumber"].ToString() == "3")
                {
                    if (GetIsHaveChinaBuyOperator(UserName) <= 0)
                    {
                        InsertChinaBuyOperator(InquiryEmail, "李明", UserName);
                        InsertInquiryRecords(1, "李明");
                    }
                }

            }

        }

        /// <summary>
        /// Any failure is swallowed and an empty table is returned, which makes
        /// DistributionOperator assign nothing.
        /// </summary>
        private DataTable GetInquiryRecordsInfo()
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            DataTable dt = new DataTable();
            try
            {
                using (DbCommand dc = db.GetSqlStringCommand(@"select Top 1 * from telvalio.dbo.ChinaBuyInquiryDistributionRecords order by InputTime Desc  "))
                {
                    dt = db.ExecuteDataSet(dc).Tables[0];
                }

            }
            catch (Exception)
            {
            }
            return dt;
        }

        private void InsertInquiryRecords(int Num, string Operator)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            try
            {
                // The batch reserves an ID from the GetIdentity procedure for this table and
                // inserts the record with it; InputTime is not set here, though
                // GetInquiryRecordsInfo orders by it.
                using (DbCommand dc = db.GetSqlStringCommand(
                    @"
                                                                    DECLARE @return_value int    
                                                                    EXEC	@return_value = DataExChange.[dbo].[GetIdentity] 
		                                                                    @DataBaseName = 'TelvaLio', 
		                                                                    @TableName = 'ChinaBuyInquiryDistributionRecords', 
		                                                                    @Num = 1 
                                                                    insert into telvalio.dbo.ChinaBuyInquiryDistributionRecords(ID,RowNumber,Operator) values (@return_value,@Num,@Operator)"))
                {
                    db.AddInParameter(dc, "@Num", DbType.Int32, Num);
                    db.AddInParameter(dc, "@Operator", DbType.String, Operator);
                    db.ExecuteNonQuery(dc);
                }

            }
            catch (Exception)
            {
            }
        }

        private int GetInquiryRecords()
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            int CountNum = 0;
            try
            {
                using (DbCommand dc = db.GetSqlStringCommand(
                    @"select COUNT(*) FROM telvalio.dbo.ChinaBuyInquiryDistributionRecords"))
                {
                    // If the query fails, the count stays 0, which makes DistributionOperator
                    // write another seed record.
                    CountNum = Convert.ToInt32(db.ExecuteScalar(dc));
                }

            }
            catch (Exception)
            {
            }
            return CountNum;
        }

        private void InsertChinaBuyOperator(string InquiryEmail, string Operator, string UserName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            try
            {
                // Reserves an ID the same way, then inserts the assignment with InputTime set to
                // GETDATE().
                using (DbCommand dc = db.GetSqlStringCommand(@"
                                                                 DECLARE	@return_value int    
                                                                 EXEC	@return_value = DataExChange.[dbo].[GetIdentity] 
		                                                                @DataBaseName = 'TelvaLio', 
		                                                                @TableName = 'ChinabuyOfOperator', 
		                                                                @Num = 1    
                                                                 INSERT  INTO TelvaLio.dbo.chinabuyOfOperator   
                                                                         ( ID,InquiryEmail ,Operator ,InputTime ,UserName)
                                                                 VALUES  ( @return_value,@InquiryEmail ,@Operator ,GETDATE() ,@UserName)"))
                {
                    db.AddInParameter(dc, "@InquiryEmail", DbType.String, InquiryEmail);
                    db.AddInParameter(dc, "@Operator", DbType.String, Operator);
                    db.AddInParameter(dc, "@UserName", DbType.String, UserName);
                    db.ExecuteNonQuery(dc);
                }
            }
            catch (Exception ex)
            {
                // Unlike the other database helpers, this one logs its failures.
                LogHelper.WriteLogForFolder("插入询单负责人表", "询单负责人", ex.ToString());
            }
        }

        /// <summary>
        /// Contents has the same RowNum/Operator shape as the entries CreateFile writes.
        /// </summary>
        public class Contents
        {
            public int RowNum { get; set; }
            public string Operator { get; set; }
        }

        public void CreateFile(int key, string value)
        {
            try
            {
                StreamWriter sw;
                // The path maps to Inquiryrecord.txt at the site root.
                string IisDefaultFilePath = System.Web.HttpContext.Current.Server.MapPath("/Inquiryrecord.txt"); ;
                if (System.IO.File.Exists(IisDefaultFilePath))
                {
                    sw = System.IO.File.AppendText(IisDefaultFilePath);
                }
                else
                {
                    sw = System.IO.File.CreateText(IisDefaultFilePath);
                }
                // Each call appends one line holding a one-element JSON array; for example, key 2
                // and value "x" write [{ "RowNum": 2, "Operator": "x" }]. A file with several
                // lines is therefore not a single JSON document.
                sw.WriteLine("[" +
                    "{ \"RowNum\": " + key + ", \"Operator\": \"" + value + "\" }" +
                    "]");
                sw.Close();

            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder("创建询单文件夹", "文件夹", ex.ToString());
            }
        }

        public string ReadFile()
        {
            string jsons = "";
            try
            {
                string IisDefaultFilePath = System.Web.HttpContext.Current.Server.MapPath("/Inquiryrecord.txt");
                if (System.IO.File.Exists(IisDefaultFilePath))
                {
                    // The whole file is read as UTF-8; a missing file gives "", and so does an
                    // error, after it is logged.
                    var stream = new StreamReader(IisDefaultFilePath, Encoding.UTF8);
                    jsons = stream.ReadToEnd();
                    stream.Close();
                    return jsons;
                }
                else
                {
                    return "";
                }

            }
            catch (Exception ex)
            {
                LogHelper.WriteLogForFolder("读取询单文件夹", "文件夹", ex.ToString());
            }

            return jsons;
        }
    }
}
