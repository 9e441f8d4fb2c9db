/*
 * Serves inquiry, quotation and order workflows on top of IInquiryRepository, turning DataTable
 * and DataSet results into view models or passing them through unchanged. New inquiries go through
 * the private Add, which refuses a duplicate waiting inquiry before writing the header and its
 * required quantities; AddDirectOrderInquiry then attaches a quotation with taxed and untaxed
 * items. Readers of an inquiry expect GetInquiry to return four tables in a fixed order: header,
 * required items, quotations and quotation items, the last two joined here by quotation id. Orders
 * are built from a template, one sale order per supplier under a shared total order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.ViewModels.Enum;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;
using System.Linq;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Infrastructure.Utility;

namespace Com.ZenmeTro.Service.Services
{
    public class InquiryService : IInquiryService
    {
        private readonly IInquiryRepository _inquiryRepository;
        /// <summary>
        /// Read only by GetPackAgeUnits; every other call goes to _inquiryRepository.
        /// </summary>
        private readonly IPackAgeUnitOfInquiryProductRepository _packAgeUnitOfInquiryProductRepository;

        public InquiryService(IInquiryRepository inquiryRepository, IPackAgeUnitOfInquiryProductRepository packAgeUnitOfInquiryProductRepository)
        {
            this._inquiryRepository = inquiryRepository;
            this._packAgeUnitOfInquiryProductRepository = packAgeUnitOfInquiryProductRepository;
        }

        public int GetTotalTaskFromPurchaseUser(string userName)
        {
            // The repository returns a one-cell count table. An empty table throws on Rows[0], and
            // a DBNull cell throws in Convert.ToInt32; the supplier count below follows the same
            // rule.
            return Convert.ToInt32(this._inquiryRepository.GetTotalTaskFromPurchaseUser(userName).Rows[0][0]);
        }

        public int GetTotalTaskFromSupplierUser(string userName)
        {
            return Convert.ToInt32(this._inquiryRepository.GetTotalTaskFromSupplierUser(userName).Rows[0][0]);
        }

        /// <summary>
        /// These DataSet and DataTable methods hand repository results to the caller unchanged, so
        /// table and column layout is set entirely by the repository.
        /// </summary>
        public DataSet GetQuoteByMark(string userName)
        {
            return this._inquiryRepository.GetQuoteByMark(userName);
        }

        public DataSet GetInquiryByMark(string userName)
        {
            return this._inquiryRepository.GetInquiryByMark(userName);
        }

        public DataSet GetBusinessModel()
        {
            return this._inquiryRepository.GetBusinessModel();
        }

        public DataSet GetCompanytype()
        {
            return this._inquiryRepository.GetCompanytype();
        }

        public DataSet GetAllNationality()
        {
            return this._inquiryRepository.GetAllNationality();
        }

        public DataSet GetAreaOfInterest()
        {
            return this._inquiryRepository.GetAreaOfInterest();
        }

        public PersonalInfoModel GetPersonalInfo(string userName)
        {
            var dt = this._inquiryRepository.GetPersonalInfo(userName);
            // Returns null when the user has no row. Only the first row is mapped, and each of the
            // six id columns throws if it is DBNull.
            if (dt.Rows.Count == 0)
                return null;
            var dr = dt.Rows[0];
            return new PersonalInfoModel
            {
                UserName = dr["user_name"].ToString(),
                RealName = dr["RealName"].ToString(),
                CompanyName_CN = dr["CompanyName_CN"].ToString(),
                CompanyName_EN = dr["CompanyName_EN"].ToString(),
                Email = dr["Email"].ToString(),
                Mobile = dr["Mobile"].ToString(),
                Tel = dr["Tel"].ToString(),
                Address = dr["Address"].ToString(),
                NationalityID = Convert.ToInt32(dr["NationalityID"]),
                ProvinceID = Convert.ToInt32(dr["ProvinceID"]),
                CityID = Convert.ToInt32(dr["CityID"]),
                BusinessModelID = Convert.ToInt32(dr["BusinessModelID"]),
                CompanyTypeID = Convert.ToInt32(dr["CompanyTypeID"]),
                AreaOfInterestID = Convert.ToInt32(dr["AreaOfInterestID"])
            };
        }

        /// <summary>
        /// 密码强度检查: 8~20位, 无空格/中文, 大小写字母数字标点至少 pwdpolicy (3, 否则2) 种; 合格返回空串
        /// </summary>
        public string detectionPasswordMsg(string pwd, string pwdpolicy)
        {
            // Any policy value other than "3", including null, falls back to requiring two
            // character classes.
            int check_count = pwdpolicy == "3" ? 3 : 2;
            // A null or empty password returns one message at once, so none of the regex checks
            // run on null.
            if (string.IsNullOrEmpty(pwd))
                return "密码不能为空";
            var errors = new List<string>();
            // Length is counted in UTF-16 chars: 7 fails, 8 and 20 pass, and 21 fails.
            if (!Regex.IsMatch(pwd, "^.{8,20}$"))
                errors.Add("密码长度为8~20个字符");
            int check = 0;
            // Counts how many of four classes appear: lower case, upper case, digit and non-word
            // char. "abcDEF12" scores 3 and meets policy 3, while "abcdefgh" scores 1 and fails
            // both policies.
            foreach (var pattern in new[] { "[a-z]", "[A-Z]", "[0-9]", "\\W" })
            {
                if (Regex.IsMatch(pwd, pattern))
                    check++;
            }
            if (check < check_count)
                errors.Add("密码由大小写字母数字以及标点符号至少包含" + check_count + "种组成");
            // Whitespace also matches \W above, so a space can raise the class count yet still be
            // reported here.
            if (Regex.IsMatch(pwd, "[\\s]"))
                errors.Add("密码不允许有空格");
            // The range covers the common CJK Unified Ideographs block.
            if (Regex.IsMatch(pwd, "[\u4e00-\u9fa5]"))
                errors.Add("密码不允许有中文");
            // Several failures are reported together: "abc" gives both the length message and the
            // class message, separated by a comma.
            return string.Join(",", errors);
        }

        public int CheckUserPasswordOriginal(string md5Password, string userName)
        {
            return this._inquiryRepository.CheckUserPasswordOriginal(md5Password, userName);
        }

        public int SavePassWord(string password, string md5Password, string userName)
        {
            return this._inquiryRepository.SavePassWord(md5Password, userName);
        }

        public DataTable GetProvInfo(int countryId)
        {
            return this._inquiryRepository.GetProvInfo(countryId);
        }

        public DataTable GetAllCity(int provinceId)
        {
            return this._inquiryRepository.GetAllCity(provinceId);
        }

        /// <summary>
        /// 保存个人资料: 100 成功, 10 未保存
        /// </summary>
        public int SavePersonalInfo(PersonalInfoModel info, string userName)
        {
            var i = this._inquiryRepository.SavePersonalInfo(userName, info.RealName, info.CompanyName_CN, info.CompanyName_EN, info.Email, info.Mobile, info.Tel, info.Address,
                info.NationalityID, info.ProvinceID, info.CityID, info.BusinessModelID, info.CompanyTypeID, info.AreaOfInterestID);
            // Any positive return from the repository counts as saved; zero or negative does not.
            return i > 0 ? 100 : 10;
        }

        /// <summary>
        /// 新建询价单，返回所选供应商（带询价单号）；没有选择供应商时为空
        /// </summary>
        public IList<InquiryEnterViewModel> GetInquiryEnterPrises(InquiryEnterRequestToService request, string language)
        {
            // Returning here, before AddWebUserEnquiry, means no enquiry record is created when no
            // supplier was chosen.
            if (request.CBSID == null || request.CBSID.Length == 0)
            {
                return new List<InquiryEnterViewModel>();
            }
            // One enquiry record is created per call, and its id is shared by every returned
            // supplier row, so all suppliers of this request carry the same WUEQID.
            string wueqid = Convert.ToString(this._inquiryRepository.AddWebUserEnquiry(request.UserName, request.ChemId));
            return this._inquiryRepository.GetSuppliers(request.CBSID).Rows.Cast<DataRow>().Select(r => new InquiryEnterViewModel
            {
                CBSID = r["CBSID"].ToString(),
                WUEQID = wueqid,
                CompanyName = r["CompanyName"].ToString(),
                Email = r["Email"].ToString()
            }).ToList();
        }

        /// <summary>
        /// 保存发给各供应商的询价内容，返回邮件内容（每个产品一条）
        /// </summary>
        public IEnumerable<InquiryContentViewModel> GetInquiryContent(IList<InquiryContentRequestToService> requests, string language)
        {
            // Every request row is saved, including several rows for the same chemical. int.Parse
            // throws on a non-numeric WUEQID or CBSID, and rows saved before that point stay
            // saved.
            foreach (var r in requests)
            {
                this._inquiryRepository.AddWebUserEnquiryContent(int.Parse(r.WUEQID), int.Parse(r.CBSID), r.ChemId, r.UserName, r.CompanyName, r.ContactName, r.Tel, r.Fax, r.Email, r.EQNote);
            }
            var contents = new List<InquiryContentViewModel>();
            // Grouping by ChemId and keeping the first request of each group yields one content
            // per chemical; the contact details and note come from that first request.
            foreach (var r in requests.GroupBy(q => q.ChemId).Select(g => g.First()))
            {
                // GetChemical runs once per distinct chemical. An empty result makes the English
                // title fall back to the ChemId and leaves CAS empty.
                DataTable dt = this._inquiryRepository.GetChemical(r.ChemId);
                contents.Add(new InquiryContentViewModel
                {
                    EmailTitleEN = dt.Rows.Count == 0 ? r.ChemId : dt.Rows[0]["ProdEName"].ToString(),
                    CAS = dt.Rows.Count == 0 ? "" : dt.Rows[0]["CAS"].ToString(),
                    EQNote = r.EQNote,
                    CompanyName = r.CompanyName,
                    ContactName = r.ContactName,
                    Tel = r.Tel,
                    Fax = r.Fax,
                    Email = r.Email
                });
            }
            return contents;
        }

        public IList<PackAgeUnitOfInquiryProductViewModel> GetPackAgeUnits()
        {
            return this._packAgeUnitOfInquiryProductRepository.GetPackAgeUnits().Rows.Cast<DataRow>()
                .Select(o => new PackAgeUnitOfInquiryProductViewModel(Convert.ToInt64(o["PackAgeUnitOfInquiryProductID"]), o["Name"].ToString()))
                .ToList();
        }

        public string GetProductNameFromCas(string cas)
        {
            DataTable dt = this._inquiryRepository.GetProductByCas(cas);
            // Reads ProdCName of the first match, or returns an empty string when nothing matches.
            // GetProductENameByCAS below runs the same query but reads ProdEName.
            return dt.Rows.Count > 0 ? dt.Rows[0]["ProdCName"].ToString() : "";
        }

        public string GetProductENameByCAS(string cas)
        {
            DataTable dt = this._inquiryRepository.GetProductByCas(cas);
            return dt.Rows.Count > 0 ? dt.Rows[0]["ProdEName"].ToString() : "";
        }

        public AddInquiryResponse AddInquiry(InquiryViewModel inquiry, string userName)
        {
            // AddInquiry and AddInquiry_GCS both create an ordinary inquiry with type 0;
            // AddDirectOrderInquiry uses type 1.
            return this.Add(inquiry, userName, 0);
        }

        public AddInquiryResponse AddInquiry_GCS(InquiryViewModel inquiry, string userName)
        {
            return this.Add(inquiry, userName, 0);
        }

        /// <summary>
        /// 直销询价：询单带直销商的报价（每个包装一行，含税/不含税各一条）
        /// </summary>
        public AddInquiryResponse AddDirectOrderInquiry(InquiryViewModel inquiry, string userName)
        {
            AddInquiryResponse response = this.Add(inquiry, userName, 1);
            // A quotation is attached only when Add succeeded, meaning no waiting duplicate
            // existed, and only when the direct-sales product query returns rows.
            if (response.Success)
            {
                DataTable products = this._inquiryRepository.GetDirectSalesProduct(inquiry.CBNumber, inquiry.UserCode);
                if (products.Rows.Count > 0)
                {
                    // The supplier name comes from the first product row and is passed twice to
                    // AddQuotation; all product rows are filed under this one quotation.
                    string supplier = products.Rows[0]["SupplierName"].ToString();
                    long quotationId = this._inquiryRepository.AddQuotation(response.IdOfInquiry, inquiry.UserCode, supplier, supplier);
                    foreach (DataRow row in products.Rows)
                    {
                        // Each product row produces two quotation items with the same price,
                        // quantity, unit and purity, one taxed and one untaxed, so 3 package rows
                        // give 6 items.
                        foreach (bool isTax in new[] { true, false })
                        {
                            this._inquiryRepository.AddQuotationItem(quotationId, Convert.ToDecimal(row["Price"]), Convert.ToSingle(row["Number"]), Convert.ToInt32(row["UnitId"]), isTax, row["Purity"].ToString());
                        }
                    }
                }
            }
            return response;
        }

        /// <summary>
        /// Shared by the public add methods, with inquiryType 0 or 1. A waiting inquiry from the
        /// same user with the same CAS and product name blocks the insert; the result then reports
        /// failure and carries no id.
        /// </summary>
        private AddInquiryResponse Add(InquiryViewModel inquiry, string userName, int inquiryType)
        {
            if (this._inquiryRepository.ExistsWaitInquiry(userName, inquiry.Cas, inquiry.ProductName))
            {
                return new AddInquiryResponse(false);
            }
            long id = this._inquiryRepository.AddInquiry(userName, inquiry.ProductName, inquiry.Cas, inquiry.CBNumber, inquiry.Purity, inquiry.PurityId, inquiry.Remark,
                inquiry.CityId, inquiry.InvoiceTypeId, inquiry.PublishContact, inquiry.NationalityID, inquiry.UISource, inquiry.UserCode, inquiry.Qty, inquiry.Price,
                inquiry.SourceType, inquiry.Deposit, inquiry.OriginalId, inquiry.BrandId, inquiry.BrandProductPackAgeId, inquiryType);
            // One required-quantity row is written per item under the new header id. Items must be
            // non-null and each Unit set, otherwise this throws after the header has already been
            // inserted.
            foreach (var item in inquiry.Items)
            {
                this._inquiryRepository.AddRequired(id, item.Number, item.Unit.Id);
            }
            return new AddInquiryResponse(true) { IdOfInquiry = id };
        }

        public void AddInquiryContractRemarks(InquiryContractRemarkViewModel remark)
        {
            this._inquiryRepository.AddTrack(remark.InquiryId, remark.CreateDate, remark.Operater, remark.Remark, remark.PurchaseHelperInquireListTrackDictID);
        }

        public InquiryContractViewModel GetInquiryContract(long inquiryId)
        {
            // A quotationId of 0 disables the filter in the overload below, so every quotation is
            // returned.
            return this.GetInquiryContract(inquiryId, 0);
        }

        /// <summary>
        /// 询单及其报价（quotationId 为 0 时取全部报价）
        /// </summary>
        public InquiryContractViewModel GetInquiryContract(long inquiryId, long quotationId)
        {
            DataSet ds = this._inquiryRepository.GetInquiry(inquiryId);
            // A missing inquiry yields an empty contract with an empty quotation list instead of
            // null, so callers can iterate QuotationContract without a null check.
            if (ds.Tables[0].Rows.Count == 0)
            {
                return new InquiryContractViewModel { QuotationContract = new List<QuotationContractViewModel>() };
            }
            DataRow row = ds.Tables[0].Rows[0];
            // TryParse leaves 0 for a DBNull or non-numeric BrandId or BrandProductPackAgeId, so
            // absent brand data reads as 0 instead of throwing.
            long brandId, packageId;
            long.TryParse(row["BrandId"].ToString(), out brandId);
            long.TryParse(row["BrandProductPackAgeId"].ToString(), out packageId);
            // Owner and PersonOfInquiry both take InquiryOperator, and ReceiveAddress holds the
            // raw CityId text.
            var contract = new InquiryContractViewModel
            {
                Id = inquiryId,
                ProductName = row["ProductName"].ToString(),
                Cas = row["Cas"].ToString(),
                Owner = row["InquiryOperator"].ToString(),
                PersonOfInquiry = row["InquiryOperator"].ToString(),
                BrandId = brandId,
                BrandProductPackageId = packageId,
                InquiryType = Convert.ToInt32(row["InquiryType"]),
                InquiryDate = Convert.ToDateTime(row["InputTime"]),
                ReceiveAddress = row["CityId"].ToString(),
                Remark = row["Remark"].ToString(),
                Items = ds.Tables[1].Rows.Cast<DataRow>().Select(o => new ItemOfInquiryContractViewModel
                {
                    Number = Convert.ToSingle(o["Number"]),
                    Unit = new PackAgeUnitOfInquiryProductViewModel(Convert.ToInt64(o["UnitId"]), o["UnitName"].ToString())
                }).ToList(),
                QuotationContract = new List<QuotationContractViewModel>()
            };
            // Builds the summary from number and unit name: items 5 "kg" and 10 "g" give
            // "5kg,10g".
            contract.NumberOfInquiry = string.Join(",", contract.Items.Select(o => o.Number + o.Unit.Name));
            foreach (DataRow q in ds.Tables[2].Rows)
            {
                long qid = Convert.ToInt64(q["PurchaseHelperQuotationID"]);
                // With a positive quotationId every other quotation is skipped; zero or a negative
                // value keeps them all.
                if (quotationId > 0 && qid != quotationId)
                {
                    continue;
                }
                // Each quotation's items are picked from table 3 by matching
                // PurchaseHelperQuotationID, rescanning the whole table per quotation.
                // DisCountPrice starts equal to Price.
                contract.QuotationContract.Add(new QuotationContractViewModel
                {
                    Id = qid,
                    Owner = q["Owner"].ToString(),
                    SupplierNameOfQuatation = q["SupplierNameOfQuatation"].ToString(),
                    DirectSupplierName = q["DirectSupplierName"].ToString(),
                    DelieryWay = new DelieryWayOfInquiryViewModel(Convert.ToInt32(q["DelieryWayId"]), q["DelieryWayName"].ToString()),
                    Items = ds.Tables[3].Rows.Cast<DataRow>().Where(t => Convert.ToInt64(t["PurchaseHelperQuotationID"]) == qid).Select(t => new ItemsOfQuotationContractViewModel
                    {
                        Id = Convert.ToInt64(t["PurchaseHelperQuotationItemID"]),
                        Price = Convert.ToDecimal(t["Price"]),
                        DisCountPrice = Convert.ToDecimal(t["Price"]),
                        Currency = t["Currency"].ToString(),
                        DeliveryDay = Convert.ToInt32(t["DeliveryDay"]),
                        Number = Convert.ToSingle(t["Number"]),
                        Qty = Convert.ToInt32(t["Qty"]),
                        IsTax = Convert.ToBoolean(t["IsTax"]),
                        IsStock = Convert.ToBoolean(t["IsStock"]),
                        Purity = t["Purity"].ToString(),
                        PackAgeUnitOfInquiryProduct = new PackAgeUnitOfInquiryProductViewModel(Convert.ToInt64(t["UnitId"]), t["UnitName"].ToString())
                    }).ToList()
                });
            }
            return contract;
        }

        public IList<InquiryOfQuatationViewModel> GetInquiryOfQuatationInquiry48Hour(string userName, PagerSetting pager)
        {
            // Delegates with "" as the CAS argument.
            return this.GetInquiryOfQuatationInquiry48Hour(userName, "", pager);
        }

        public IList<InquiryOfQuatationViewModel> GetInquiryOfQuatationInquiry48Hour(string userName, string cas, PagerSetting pager)
        {
            // This query returns only the page of inquiry ids, using pager.Skip and PageSize; each
            // id then costs a separate GetInquiry call.
            DataTable ids = this._inquiryRepository.GetQuotedInquirys(userName, cas, pager.Skip, pager.PageSize).Tables[0];
            var list = new List<InquiryOfQuatationViewModel>();
            foreach (DataRow id in ids.Rows)
            {
                DataSet ds = this._inquiryRepository.GetInquiry(Convert.ToInt64(id["PurchaseHelperInquireListID"]));
                // Each listed id must still have a header row, or Rows[0] throws.
                DataRow row = ds.Tables[0].Rows[0];
                var inquiry = new InquiryOfQuatationViewModel
                {
                    Id = Convert.ToInt64(row["PurchaseHelperInquireListID"]),
                    Cas = row["Cas"].ToString(),
                    ProductName = row["ProductName"].ToString(),
                    Requireds = Requireds(ds.Tables[1]),
                    InquiryDate = Convert.ToDateTime(row["InputTime"]),
                    Items = new List<QuatationOfInquiryViewModel>()
                };
                // Adds one view-model item per quotation item in table 3, each joined to its
                // quotation row in table 2. First throws if an item's quotation id is missing from
                // table 2.
                foreach (DataRow t in ds.Tables[3].Rows)
                {
                    DataRow q = ds.Tables[2].Rows.Cast<DataRow>().First(o => Convert.ToInt64(o["PurchaseHelperQuotationID"]) == Convert.ToInt64(t["PurchaseHelperQuotationID"]));
                    // IsDirectSalesSupply is true only when DirectSupplierName is non-empty and
                    // the quotation's supplier name differs from one fixed name.
                    inquiry.Items.Add(new QuatationOfInquiryViewModel
                    {
                        InquiryId = inquiry.Id,
                        QuatationId = Convert.ToInt64(q["PurchaseHelperQuotationID"]),
                        Id = Convert.ToInt64(t["PurchaseHelperQuotationItemID"]),
                        SupplierName = q["SupplierNameOfQuatation"].ToString(),
                        IsDirectSalesSupply = !string.IsNullOrEmpty(q["DirectSupplierName"].ToString()) && q["SupplierNameOfQuatation"].ToString() != "采购帮优选商家",
                        BrandId = t["BrandId"].ToString(),
                        BrandProductPackageId = t["BrandProductPackageId"].ToString(),
                        Price = Convert.ToDecimal(t["Price"]),
                        Currency = t["Currency"].ToString(),
                        Number = Convert.ToSingle(t["Number"]),
                        Unit = t["UnitName"].ToString(),
                        Qty = Convert.ToInt32(t["Qty"]),
                        DeliveryDay = Convert.ToInt32(t["DeliveryDay"]),
                        IsTax = Convert.ToBoolean(t["IsTax"]),
                        IsStock = Convert.ToBoolean(t["IsStock"]),
                        Purity = t["Purity"].ToString(),
                        DeliveryTypeName = q["DelieryWayName"].ToString(),
                        QuotationDate = Convert.ToDateTime(q["QuotationDate"])
                    });
                }
                list.Add(inquiry);
            }
            return list;
        }

        public IList<InquiryOfWaitQuationViewModel> GetInquiryOfWaitQuatation(string userName, PagerSetting pager)
        {
            return this.GetInquiryOfWaitQuatation(userName, "", pager);
        }

        public IList<InquiryOfWaitQuationViewModel> GetInquiryOfWaitQuatation(string userName, string cas, PagerSetting pager)
        {
            // Pages the same way as the quoted list, but only header fields and the required
            // summary are mapped; quotations are not read.
            DataTable ids = this._inquiryRepository.GetWaitInquirys(userName, cas, pager.Skip, pager.PageSize).Tables[0];
            var list = new List<InquiryOfWaitQuationViewModel>();
            foreach (DataRow id in ids.Rows)
            {
                DataSet ds = this._inquiryRepository.GetInquiry(Convert.ToInt64(id["PurchaseHelperInquireListID"]));
                DataRow row = ds.Tables[0].Rows[0];
                list.Add(new InquiryOfWaitQuationViewModel
                {
                    Id = Convert.ToInt64(row["PurchaseHelperInquireListID"]),
                    Cas = row["Cas"].ToString(),
                    ProductName = row["ProductName"].ToString(),
                    Purity = row["Purity"].ToString(),
                    Remark = row["Remark"].ToString(),
                    Requireds = Requireds(ds.Tables[1]),
                    InquiryDate = Convert.ToDateTime(row["InputTime"])
                });
            }
            return list;
        }

        private static string Requireds(DataTable required)
        {
            // Joins each required row as number then unit name, separated by commas. Float
            // formatting uses the current culture and drops trailing zeros, so 2.50 becomes "2.5".
            return string.Join(",", required.Rows.Cast<DataRow>().Select(o => Convert.ToSingle(o["Number"]).ToString() + o["UnitName"].ToString()));
        }

        public void CancelInquiry(long inquiryId, string userName)
        {
            this._inquiryRepository.CancelInquiry(inquiryId, userName);
        }

        /// <summary>
        /// 保存国际站询单：新询单返回其编号，3天内重复询价返回 -2
        /// </summary>
        public long SaveInquiryToSupplier(GlobalDelegateInquiryInfo info, string userName)
        {
            // The duplicate key is user, CAS, product name and CBSID. A match returns -2 without
            // writing; otherwise the repository's new id is returned.
            if (this._inquiryRepository.ExistsGlobalInquiry(userName, info.Cas, info.ProductName, info.CBSID))
            {
                return -2;
            }
            return this._inquiryRepository.AddGlobalInquiry(userName, info.Email, info.Name, info.Cas, info.ProductName, info.CBNumber, info.CBSID,
                info.Number, info.Unit, info.PortDescribe, info.Remark, info.InquirySource);
        }

        public DataSet GetSupplierByCBSID(string cbsid, string cbnumber)
        {
            DataSet ds = new DataSet();
            // Copy is taken because a DataTable can belong to only one DataSet, and Tables.Add
            // throws for a table that already has one.
            ds.Tables.Add(this._inquiryRepository.GetSupplier(cbsid).Copy());
            return ds;
        }

        public DataSet GetIdentityByInquiryNo(string inquiryNo)
        {
            DataSet ds = new DataSet();
            // long.Parse throws on a non-numeric inquiry number. The table is added without
            // copying, so it must not already belong to another DataSet.
            ds.Tables.Add(this._inquiryRepository.GetGlobalInquiry(long.Parse(inquiryNo)));
            return ds;
        }

        public object GetNationalityCE()
        {
            return this._inquiryRepository.GetNationality();
        }

        public object GetSNationalityNameCE(string userName)
        {
            return this._inquiryRepository.GetUserNationality(userName);
        }

        public object GetSupplier(string merge, string cbNumber)
        {
            return this._inquiryRepository.GetSupplierOfProduct(merge, cbNumber);
        }

        public IEnumerable<Tuple<string, decimal>> GetSupplierFreight(string quotationItemIds, long addressId)
        {
            // Each row becomes an (Owner, Freight) pair; quotationItemIds goes to the repository
            // as a single string.
            return this._inquiryRepository.GetSupplierFreight(quotationItemIds, addressId).Rows.Cast<DataRow>()
                .Select(o => new Tuple<string, decimal>(o["Owner"].ToString(), Convert.ToDecimal(o["Freight"]))).ToList();
        }

        /// <summary>
        /// 按订单模板生成订单：一个总订单，每个供应商一个待付款的销售订单，其产品行为所选发票类型（含税/不含税）的报价明细及运费
        /// </summary>
        public void BuildSaleOrderByInquiryByWebSite(SaleOrderTemplateViewModel template, string userName)
        {
            // Any invoice type other than the 不开发票 member selects taxed items.
            bool isTax = template.InvoiceType.Id != (int)InvoiceTypeEnum.不开发票;
            // An empty SaleCompanyId falls back to the PurchaseHelperSaleCompanyId app setting.
            string saleCompanyId = string.IsNullOrEmpty(template.SaleCompanyId) ? System.Configuration.ConfigurationManager.AppSettings["PurchaseHelperSaleCompanyId"] : template.SaleCompanyId;
            // First throws when no address is marked Current; if several are marked, the first
            // wins.
            long addressId = template.GoodsRecipientAddress.First(o => o.Current).Id;
            // Without invoice data, the billing info id is 0.
            long billingInfoId = template.Invoice == null ? 0 : template.Invoice.PurchaseHelperBillingInfoID;
            // The total order id is created once and shared by every per-supplier sale order
            // below.
            long totalId = this._inquiryRepository.AddSaleOrderTotal(userName);
            foreach (var supplier in template.Inquirys.GroupBy(o => o.UserNameOfSupplierName))
            {
                // Items are kept when their IsTax matches the invoice choice, and all items are
                // kept when the inquiry's InquiryId is 0. With no invoice, an inquiry with id 7
                // contributes only its untaxed items.
                var lines = supplier.SelectMany(o => o.QuatationItems.Where(i => o.InquiryId == 0 || i.IsTax == isTax).Select(i => new { Inquiry = o, Item = i })).ToList();
                // A supplier with no matching items gets no sale order.
                if (lines.Count == 0)
                {
                    continue;
                }
                // The order amount sums DisCountPrice times Qty over all lines, so lines of 10 x 3
                // and 5 x 2 give 40.
                long saleOrderId = this._inquiryRepository.AddSaleOrder(totalId, saleCompanyId, template.InvoiceType.Id, userName, addressId, billingInfoId, lines.Sum(o => o.Item.DisCountPrice * o.Item.Qty));
                foreach (var line in lines)
                {
                    // Each line stores both the undiscounted total Price x Qty and the discounted
                    // total, plus the quotation item id. supplier.Key is the group's
                    // UserNameOfSupplierName.
                    this._inquiryRepository.AddSaleOrderItem(saleOrderId, supplier.Key, userName, line.Inquiry.ProductName, line.Inquiry.Cas, line.Item.Number, line.Item.PackAgeUnitOfInquiryProduct.Id,
                        line.Item.Qty, line.Item.Price * line.Item.Qty, line.Item.DisCountPrice * line.Item.Qty, line.Item.Id);
                }
            }
        }

        public IList<WeiXinUserStoreViewModel> GetSendWechatPublicMessageSupplier(long inquiryId, string userName)
        {
            // Maps only each row's openid column.
            return this._inquiryRepository.GetSendWechatPublicMessageSupplier(inquiryId, userName).Rows.Cast<DataRow>()
                .Select(r => new WeiXinUserStoreViewModel { openid = r["openid"].ToString() }).ToList();
        }

        public IList<MatchResourceOfInquiryViewModel> GetSendEmailSupplier(long inquiryId, int intervalDays, int maximumDaily, int resetDays, int maximumNumber)
        {
            // The interval, daily, reset and maximum arguments go to the repository, which decides
            // which suppliers are returned; only the email, contact and verification code columns
            // are mapped.
            return this._inquiryRepository.GetSendEmailSupplier(inquiryId, intervalDays, maximumDaily, resetDays, maximumNumber).Rows.Cast<DataRow>()
                .Select(r => new MatchResourceOfInquiryViewModel { EmailOfSupplier = r["EmailOfSupplier"].ToString(), ContactOfSupplier = r["ContactOfSupplier"].ToString(), EmailVerificationCode = r["EmailVerificationCode"].ToString() }).ToList();
        }

        public void AddSupplierSendEmail(SupplierSendEmailViewModel email)
        {
            this._inquiryRepository.AddSupplierSendEmail(email.FromUserName, email.ToUserName, email.MailTo, email.MailSubject, email.MailBody, email.StrFileName, email.IsSend, email.ErrorMessage);
        }

        /// <summary>
        /// Chains to the two-repository constructor, so both fields are set the same way as there.
        /// </summary>
        public InquiryService(IInquiryRepository inquiryRepository, IInquiryManagerRepository inquiryManagerRepository, IPackAgeUnitOfInquiryProductRepository packAgeUnitOfInquiryProductRepository)
            : this(inquiryRepository, packAgeUnitOfInquiryProductRepository)
        {
        }
    }
}
