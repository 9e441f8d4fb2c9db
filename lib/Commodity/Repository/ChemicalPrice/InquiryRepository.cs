/*
 * Data access for the purchase-inquiry workflow across the telvalio and chembook databases: user
 * profile and lookup lists, buyer inquiries with required quantities and tracks, supplier
 * quotations and their items, sale orders with payment rows, and the supplier lists used for email
 * and WeChat notices. Every method opens the default configured database, runs parameterized SQL
 * and returns a table, data set, scalar or affected-row count, and no state is kept between calls.
 * Inserts return new keys through SCOPE_IDENTITY, and those keys link the rows: inquiry id to
 * required, track and quotation rows, quotation id to items, and order total to orders and order
 * items.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Infrastructure.Configurations;
using System.Data.Common;
using System.Data;
using System;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using System.Linq;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalPrice
{
    public class InquiryRepository : IInquiryRepository
    {
        private static DataSet Query(string sql, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                if (userName != null)
                {
                    db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                }
                return db.ExecuteDataSet(cmd);
            }
        }

        /// <summary>
        /// 采购任务: 自己发出的待报价询单数
        /// </summary>
        public DataTable GetTotalTaskFromPurchaseUser(string userName)
        {
            // Counts the user's inquiries still at status 0. AddInquiry inserts rows with 0,
            // AddQuotation moves them to 1 and CancelInquiry to 2, so the count drops as inquiries
            // are quoted or cancelled. The result is one row with a TotalTask column.
            return Query("SELECT COUNT(*) AS TotalTask FROM telvalio.dbo.PurchaseHelperInquireList WHERE User_Name=@UserName AND InquiryStatus=0", userName).Tables[0];
        }

        /// <summary>
        /// 供应任务: 分给该供应商的待报价询单数
        /// </summary>
        public DataTable GetTotalTaskFromSupplierUser(string userName)
        {
            return Query("SELECT COUNT(*) AS TotalTask FROM telvalio.dbo.PurchaseHelperInquireList WHERE Supplier_User_Name=@UserName AND InquiryStatus=0", userName).Tables[0];
        }

        /// <summary>
        /// 询单数: 表0 供应商询价 (作为供应商收到), 表1 客户询价 (自己发出)
        /// </summary>
        public DataSet GetQuoteByMark(string userName)
        {
            // Neither count filters on InquiryStatus, so quoted and cancelled inquiries are
            // included, unlike the two task counts above.
            return Query(@"SELECT COUNT(*) AS SupplierDataCount FROM telvalio.dbo.PurchaseHelperInquireList WHERE Supplier_User_Name=@UserName;
SELECT COUNT(*) AS CustomerDataCount FROM telvalio.dbo.PurchaseHelperInquireList WHERE User_Name=@UserName", userName);
        }

        /// <summary>
        /// 客户询价/样品列表
        /// </summary>
        public DataSet GetInquiryByMark(string userName)
        {
            // Returns every status, newest first, as the single table of the DataSet.
            return Query(@"SELECT PurchaseHelperInquireListID, ProductName, CAS, InquiryStatus, InputTime FROM telvalio.dbo.PurchaseHelperInquireList
WHERE User_Name=@UserName ORDER BY InputTime DESC", userName);
        }

        public DataSet GetBusinessModel()
        {
            // The lookup lists pass null for the user name, so the helper binds no parameter; each
            // list is ordered by its id column.
            return Query("SELECT BusinessModelID, BusinessModel, BusinessModel_EN FROM telvalio.dbo.BusinessModel ORDER BY BusinessModelID", null);
        }

        public DataSet GetCompanytype()
        {
            return Query("SELECT CompanyTypeID, CompanyType, CompanyType_EN FROM telvalio.dbo.CompanyType ORDER BY CompanyTypeID", null);
        }

        public DataSet GetAllNationality()
        {
            // Same columns and order as GetNationality, but returned as the full DataSet rather
            // than its first table.
            return Query("SELECT NationalityID, Nationality, Nationality_EN FROM telvalio.dbo.Nationality ORDER BY NationalityID", null);
        }

        public DataSet GetAreaOfInterest()
        {
            return Query("SELECT AreaOfInterestID, AreaOfInterest, AreaOfInterest_EN FROM telvalio.dbo.AreaOfInterest ORDER BY AreaOfInterestID", null);
        }

        public DataTable GetPersonalInfo(string userName)
        {
            // The id columns hold what SavePersonalInfo writes; ProvinceID and CityID pair with
            // GetProvInfo and GetAllCity. An unknown user name gives an empty table.
            return Query(@"SELECT user_name, RealName, CompanyName_CN, CompanyName_EN, Email, Mobile, Tel, Address, NationalityID, ProvinceID, CityID, BusinessModelID, CompanyTypeID, AreaOfInterestID
FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName", userName).Tables[0];
        }

        /// <summary>
        /// The supplied hash is compared verbatim with the stored password column, so it has to be
        /// produced the same way as the stored value. The result is the match count: 0 means no
        /// match and anything above 0 means a match.
        /// </summary>
        public int CheckUserPasswordOriginal(string md5Password, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName AND password=@Password"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Password", DbType.String, md5Password);
                return Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Stores the given hash as is and returns the affected row count, which is 0 when the user
        /// name is not found.
        /// </summary>
        public int SavePassWord(string md5Password, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.TelvaLioUser SET password=@Password WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Password", DbType.String, md5Password);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 国家的省份 (只有标明有省份的国家)
        /// </summary>
        public DataTable GetProvInfo(int nationalityId)
        {
            // The join condition ties no Province column to Nationality, so the result is every
            // Province row when the given nationality has HasProvince=1, and an empty table
            // otherwise, including for an unknown id.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(@"SELECT p.provId, p.province, p.province_EN FROM telvalio.dbo.Province p
INNER JOIN telvalio.dbo.Nationality n ON n.HasProvince=1 WHERE n.NationalityID=@NationalityID ORDER BY p.provId"))
            {
                db.AddInParameter(cmd, "@NationalityID", DbType.Int32, nationalityId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetAllCity(int provinceId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Cities are linked to their province through provparentId.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CityId, city, city_EN FROM telvalio.dbo.City WHERE provparentId=@ProvinceID ORDER BY CityId"))
            {
                db.AddInParameter(cmd, "@ProvinceID", DbType.Int32, provinceId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// Overwrites all thirteen profile columns in one statement, so a caller must pass the
        /// current value of any field it is not changing. It returns the affected row count, which
        /// is 0 when the user name is not found.
        /// </summary>
        public int SavePersonalInfo(string userName, string realName, string companyNameCN, string companyNameEN, string email, string mobile, string tel, string address,
            int nationalityId, int provinceId, int cityId, int businessModelId, int companyTypeId, int areaOfInterestId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(@"UPDATE telvalio.dbo.TelvaLioUser SET RealName=@RealName, CompanyName_CN=@CompanyName_CN, CompanyName_EN=@CompanyName_EN,
Email=@Email, Mobile=@Mobile, Tel=@Tel, Address=@Address, NationalityID=@NationalityID, ProvinceID=@ProvinceID, CityID=@CityID,
BusinessModelID=@BusinessModelID, CompanyTypeID=@CompanyTypeID, AreaOfInterestID=@AreaOfInterestID WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@RealName", DbType.String, realName);
                db.AddInParameter(cmd, "@CompanyName_CN", DbType.String, companyNameCN);
                db.AddInParameter(cmd, "@CompanyName_EN", DbType.String, companyNameEN);
                db.AddInParameter(cmd, "@Email", DbType.String, email);
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                db.AddInParameter(cmd, "@Tel", DbType.String, tel);
                db.AddInParameter(cmd, "@Address", DbType.String, address);
                db.AddInParameter(cmd, "@NationalityID", DbType.Int32, nationalityId);
                db.AddInParameter(cmd, "@ProvinceID", DbType.Int32, provinceId);
                db.AddInParameter(cmd, "@CityID", DbType.Int32, cityId);
                db.AddInParameter(cmd, "@BusinessModelID", DbType.Int32, businessModelId);
                db.AddInParameter(cmd, "@CompanyTypeID", DbType.Int32, companyTypeId);
                db.AddInParameter(cmd, "@AreaOfInterestID", DbType.Int32, areaOfInterestId);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 新建一张询价单，返回询价单号
        /// </summary>
        public object AddWebUserEnquiry(string userName, string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The insert and SELECT SCOPE_IDENTITY run in one batch, so the scalar is the id of
            // this enquiry row. It is returned unconverted as an object; AddWebUserEnquiryContent
            // takes that id as an int.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO chembook.dbo.WebUserEnquiry (UserName, CBNumber, InputTime) VALUES (@UserName, @CBNumber, GETDATE()); SELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteScalar(cmd);
            }
        }

        public DataTable GetSuppliers(string[] cbsids)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Builds one placeholder per id, for example three ids give "@CBSID0, @CBSID1,
            // @CBSID2", and the loop below binds the values, so no id text is placed in the SQL.
            // An empty array yields "IN ()", which SQL Server rejects, and a null array throws
            // from Select.
            string names = string.Join(", ", cbsids.Select((id, i) => "@CBSID" + i));
            // NULLIF turns an empty Chinese name into NULL, so COALESCE falls back to the English
            // name when the Chinese one is NULL or ''.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CBSID, COALESCE(NULLIF(SupplierCName, ''), SupplierEName) AS CompanyName, Email FROM chembook.dbo.ChemBookSupplier WHERE CBSID IN (" + names + ") ORDER BY CBSID"))
            {
                // The loop index must match the suffixes used when the placeholder list was built.
                for (int i = 0; i < cbsids.Length; i++)
                {
                    db.AddInParameter(cmd, "@CBSID" + i, DbType.String, cbsids[i]);
                }
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public void AddWebUserEnquiryContent(int wueqid, int cbsid, string cbnumber, string userName, string companyName, string contactName, string tel, string fax, string email, string eqNote)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Writes one content row per supplier for an enquiry created by AddWebUserEnquiry,
            // stamped with the server time.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO chembook.dbo.WebUserEnquiryContent (WUEQID, CBSID, CBNumber, UserName, CompanyName, ContactName, Tel, Fax, Email, EQNote, InputTime) VALUES (@WUEQID, @CBSID, @CBNumber, @UserName, @CompanyName, @ContactName, @Tel, @Fax, @Email, @EQNote, GETDATE())"))
            {
                db.AddInParameter(cmd, "@WUEQID", DbType.Int32, wueqid);
                db.AddInParameter(cmd, "@CBSID", DbType.Int32, cbsid);
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@CompanyName", DbType.String, companyName);
                db.AddInParameter(cmd, "@ContactName", DbType.String, contactName);
                db.AddInParameter(cmd, "@Tel", DbType.String, tel);
                db.AddInParameter(cmd, "@Fax", DbType.String, fax);
                db.AddInParameter(cmd, "@Email", DbType.String, email);
                db.AddInParameter(cmd, "@EQNote", DbType.String, eqNote);
                db.ExecuteNonQuery(cmd);
            }
        }

        public DataTable GetChemical(string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CBNumber, ProdEName, CAS FROM chembook.dbo.ChemBookProduct WHERE CBNumber = @CBNumber"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbnumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// Shared column list for the first table of GetInquiry; User_Name is exposed under the
        /// alias InquiryOperator.
        /// </summary>
        private const string InquiryColumns = "i.PurchaseHelperInquireListID, i.User_Name AS InquiryOperator, i.ProductName, i.Cas, i.Purity, i.Remark, i.CityId, i.InquiryType, i.BrandId, i.BrandProductPackAgeId, i.InquiryStatus, i.InputTime";

        public DataTable GetProductByCas(string cas)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // When several products share a CAS, TOP 1 with ORDER BY CBNumber returns the one with
            // the lowest CB number; no match gives an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 1 CBNumber, ProdCName, ProdEName FROM chembook.dbo.ChemBookProduct WHERE CAS=@Cas ORDER BY CBNumber"))
            {
                db.AddInParameter(cmd, "@Cas", DbType.String, cas);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public bool ExistsWaitInquiry(string owner, string cas, string productName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // COALESCE maps stored NULLs to '', and null arguments are bound as '', so a missing
            // CAS or product name matches a stored NULL or ''. Only status-0 inquiries count, so
            // once an inquiry is quoted or cancelled an identical one no longer shows as existing.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.PurchaseHelperInquireList WHERE User_Name=@Owner AND COALESCE(CAS,'')=@Cas AND COALESCE(ProductName,'')=@ProductName AND InquiryStatus=0"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@ProductName", DbType.String, productName ?? "");
                return Convert.ToInt32(db.ExecuteScalar(cmd)) > 0;
            }
        }

        public long AddInquiry(string owner, string productName, string cas, string cbNumber, string purity, int purityId, string remark, int cityId, int invoiceTypeId, bool publishContact, string nationalityId, string uiSource, string userCode, int qty, string price, int sourceType, float deposit, string originalId, string brandId, string brandProductPackAgeId, int inquiryType)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The row starts at status 0 with the server time. ProductName and CAS are bound with
            // the same null-to-'' mapping that ExistsWaitInquiry compares against. The scalar from
            // SCOPE_IDENTITY in the same batch is this row's id.
            using (DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO telvalio.dbo.PurchaseHelperInquireList (User_Name, ProductName, CAS, CBNumber, Purity, PurityId, Remark, CityId, InvoiceTypeId, PublishContact, NationalityID, UISource, UserCode, Qty, Price, SourceType, Deposit, OriginalId, BrandId, BrandProductPackAgeId, InquiryType, InquiryStatus, InputTime)
VALUES (@Owner, @ProductName, @Cas, @CBNumber, @Purity, @PurityId, @Remark, @CityId, @InvoiceTypeId, @PublishContact, @NationalityID, @UISource, @UserCode, @Qty, @Price, @SourceType, @Deposit, @OriginalId, @BrandId, @BrandProductPackAgeId, @InquiryType, 0, GETDATE());
SELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                db.AddInParameter(cmd, "@ProductName", DbType.String, productName ?? "");
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbNumber);
                db.AddInParameter(cmd, "@Purity", DbType.String, purity);
                db.AddInParameter(cmd, "@PurityId", DbType.Int32, purityId);
                db.AddInParameter(cmd, "@Remark", DbType.String, remark);
                db.AddInParameter(cmd, "@CityId", DbType.Int32, cityId);
                db.AddInParameter(cmd, "@InvoiceTypeId", DbType.Int32, invoiceTypeId);
                db.AddInParameter(cmd, "@PublishContact", DbType.Boolean, publishContact);
                db.AddInParameter(cmd, "@NationalityID", DbType.String, nationalityId);
                db.AddInParameter(cmd, "@UISource", DbType.String, uiSource);
                db.AddInParameter(cmd, "@UserCode", DbType.String, userCode);
                db.AddInParameter(cmd, "@Qty", DbType.Int32, qty);
                db.AddInParameter(cmd, "@Price", DbType.String, price);
                db.AddInParameter(cmd, "@SourceType", DbType.Int32, sourceType);
                db.AddInParameter(cmd, "@Deposit", DbType.Double, deposit);
                db.AddInParameter(cmd, "@OriginalId", DbType.String, originalId);
                db.AddInParameter(cmd, "@BrandId", DbType.String, brandId);
                db.AddInParameter(cmd, "@BrandProductPackAgeId", DbType.String, brandProductPackAgeId);
                db.AddInParameter(cmd, "@InquiryType", DbType.Int32, inquiryType);
                return Convert.ToInt64(db.ExecuteScalar(cmd));
            }
        }

        public void AddRequired(long inquiryId, float number, long unitId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Adds one required-quantity row per call. GetInquiry reads these rows inner-joined to
            // unit names, so a UnitId with no unit row does not appear there.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperInquireListRequired (PurchaseHelperInquireListID, Number, UnitId) VALUES (@Id, @Number, @UnitId)"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, inquiryId);
                db.AddInParameter(cmd, "@Number", DbType.Double, number);
                db.AddInParameter(cmd, "@UnitId", DbType.Int64, unitId);
                db.ExecuteNonQuery(cmd);
            }
        }

        public void AddTrack(long inquiryId, string createDate, string operater, string remark, int dictId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperInquireListTrack (PurchaseHelperInquireListID, CreateDate, Operater, Remark, PurchaseHelperInquireListTrackDictID) VALUES (@Id, @CreateDate, @Operater, @Remark, @DictId)"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, inquiryId);
                // DateTime.Parse uses the current culture and throws on null or unparseable text
                // before anything is sent to the database.
                db.AddInParameter(cmd, "@CreateDate", DbType.DateTime, DateTime.Parse(createDate));
                db.AddInParameter(cmd, "@Operater", DbType.String, operater);
                db.AddInParameter(cmd, "@Remark", DbType.String, remark);
                db.AddInParameter(cmd, "@DictId", DbType.Int32, dictId);
                db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 询单：Tables[0] 询单，[1] 需求量，[2] 报价，[3] 报价明细
        /// </summary>
        public DataSet GetInquiry(long inquiryId)
        {
            // Four separate queries fill the set in a fixed order, so the table indexes in the
            // summary stay valid. Quotation items are reached through their quotations on the same
            // inquiry, and the inner joins on unit drop rows whose unit id has no match.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            DataSet ds = new DataSet();
            ds.Tables.Add(Query(db, "SELECT " + InquiryColumns + " FROM telvalio.dbo.PurchaseHelperInquireList i WHERE i.PurchaseHelperInquireListID=@Id", inquiryId));
            ds.Tables.Add(Query(db, "SELECT r.Number, r.UnitId, u.Name AS UnitName FROM telvalio.dbo.PurchaseHelperInquireListRequired r INNER JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID=r.UnitId WHERE r.PurchaseHelperInquireListID=@Id ORDER BY r.RequiredID", inquiryId));
            ds.Tables.Add(Query(db, "SELECT q.PurchaseHelperQuotationID, q.Owner, q.SupplierNameOfQuatation, q.DirectSupplierName, q.DelieryWayId, q.DelieryWayName, q.QuotationDate FROM telvalio.dbo.PurchaseHelperQuotation q WHERE q.PurchaseHelperInquireListID=@Id ORDER BY q.PurchaseHelperQuotationID", inquiryId));
            ds.Tables.Add(Query(db, "SELECT t.PurchaseHelperQuotationItemID, t.PurchaseHelperQuotationID, t.Price, t.Currency, t.DeliveryDay, t.Number, t.UnitId, u.Name AS UnitName, t.Qty, t.IsTax, t.IsStock, t.Purity, t.BrandId, t.BrandProductPackageId FROM telvalio.dbo.PurchaseHelperQuotationItem t INNER JOIN telvalio.dbo.PurchaseHelperQuotation q ON q.PurchaseHelperQuotationID=t.PurchaseHelperQuotationID INNER JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID=t.UnitId WHERE q.PurchaseHelperInquireListID=@Id ORDER BY t.PurchaseHelperQuotationItemID", inquiryId));
            return ds;
        }

        /// <summary>
        /// 48小时内有报价的询单（分页）
        /// </summary>
        public DataSet GetQuotedInquirys(string owner, string cas, int skip, int take)
        {
            // Status other than 2 (not cancelled) with at least one quotation dated within 48
            // hours of now. @Cas = '' switches the CAS filter off, and Page binds a null cas as
            // ''. Only ids are returned, newest first: skip 10, take 10 gives the 11th to 20th
            // inquiries.
            return Page(@"SELECT i.PurchaseHelperInquireListID FROM telvalio.dbo.PurchaseHelperInquireList i
WHERE i.User_Name=@Owner AND i.InquiryStatus<>2 AND (@Cas='' OR i.CAS=@Cas)
AND EXISTS (SELECT 1 FROM telvalio.dbo.PurchaseHelperQuotation q WHERE q.PurchaseHelperInquireListID=i.PurchaseHelperInquireListID AND q.QuotationDate>=@Since)
ORDER BY i.PurchaseHelperInquireListID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY", owner, cas, skip, take, DateTime.Now.AddHours(-48));
        }

        /// <summary>
        /// 待报价的询单（分页）
        /// </summary>
        public DataSet GetWaitInquirys(string owner, string cas, int skip, int take)
        {
            // Status 0 and no quotation row at all. Since this SQL has no @Since, null is passed
            // and Page binds no such parameter.
            return Page(@"SELECT i.PurchaseHelperInquireListID FROM telvalio.dbo.PurchaseHelperInquireList i
WHERE i.User_Name=@Owner AND i.InquiryStatus=0 AND (@Cas='' OR i.CAS=@Cas)
AND NOT EXISTS (SELECT 1 FROM telvalio.dbo.PurchaseHelperQuotation q WHERE q.PurchaseHelperInquireListID=i.PurchaseHelperInquireListID)
ORDER BY i.PurchaseHelperInquireListID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY", owner, cas, skip, take, null);
        }

        public int CancelInquiry(long inquiryId, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The owner check means only the inquiry's creator can cancel it; 0 is returned for an
            // unknown id or another user's inquiry. Status 2 keeps the inquiry out of both paged
            // lists and the task counts.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperInquireList SET InquiryStatus=2 WHERE PurchaseHelperInquireListID=@Id AND User_Name=@Owner"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, inquiryId);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteNonQuery(cmd);
            }
        }

        public bool ExistsGlobalInquiry(string userName, string cas, string productName, string cbsid)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Looks back three days from the application's clock, with the same null-to-''
            // matching as ExistsWaitInquiry, but on the separate InquiryList table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.InquiryList WHERE InquiryUserName=@UserName AND COALESCE(Cas,'')=@Cas AND COALESCE(ProductName,'')=@ProductName AND CBSID=@CBSID AND InputTime>=@Since"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@ProductName", DbType.String, productName ?? "");
                db.AddInParameter(cmd, "@CBSID", DbType.String, cbsid);
                db.AddInParameter(cmd, "@Since", DbType.DateTime, DateTime.Now.AddDays(-3));
                return Convert.ToInt32(db.ExecuteScalar(cmd)) > 0;
            }
        }

        public long AddGlobalInquiry(string userName, string email, string name, string cas, string productName, string cbNumber, string cbsid, string number, int unit, string portDescribe, string remark, string inquirySource)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // cas and productName are bound as given here; ExistsGlobalInquiry compares them
            // through COALESCE, so a stored NULL still matches a later null argument. New rows
            // start at Status 0, and the SCOPE_IDENTITY scalar is returned as long.
            using (DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO telvalio.dbo.InquiryList (InquiryUserName, InquiryEmail, Name, Cas, ProductName, CBNumber, CBSID, Number, Unit, PortDescribe, Remark, InquirySource, Status, InputTime)
VALUES (@UserName, @Email, @Name, @Cas, @ProductName, @CBNumber, @CBSID, @Number, @Unit, @PortDescribe, @Remark, @InquirySource, 0, GETDATE());
SELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Email", DbType.String, email);
                db.AddInParameter(cmd, "@Name", DbType.String, name);
                db.AddInParameter(cmd, "@Cas", DbType.String, cas);
                db.AddInParameter(cmd, "@ProductName", DbType.String, productName);
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbNumber);
                db.AddInParameter(cmd, "@CBSID", DbType.String, cbsid);
                db.AddInParameter(cmd, "@Number", DbType.String, number);
                db.AddInParameter(cmd, "@Unit", DbType.Int32, unit);
                db.AddInParameter(cmd, "@PortDescribe", DbType.String, portDescribe);
                db.AddInParameter(cmd, "@Remark", DbType.String, remark);
                db.AddInParameter(cmd, "@InquirySource", DbType.String, inquirySource);
                return Convert.ToInt64(db.ExecuteScalar(cmd));
            }
        }

        public DataTable GetGlobalInquiry(long inquiryListId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Uses the shared id helper, so the returned table is a detached copy with a generated
            // name.
            return Query(db, "SELECT InquiryListID, InquiryUserName, InquiryEmail, Cas, ProductName, CBSID FROM telvalio.dbo.InquiryList WHERE InquiryListID=@Id", inquiryListId);
        }

        public DataTable GetSupplier(string cbsid)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns both company names unmerged, unlike the fallback name built in GetSuppliers.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CBSID, SupplierCName, SupplierEName, Email, Tel FROM chembook.dbo.ChemBookSupplier WHERE CBSID=@CBSID"))
            {
                db.AddInParameter(cmd, "@CBSID", DbType.String, cbsid);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetDirectSalesProduct(string cbNumber, string userCode)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Ordered by Price so the cheapest offer comes first.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT DirectSalesProductID, UserCode, SupplierName, Purity, Number, UnitId, Price FROM telvalio.dbo.DirectSalesProduct WHERE CBNumber=@CBNumber AND UserCode=@UserCode ORDER BY Price"))
            {
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbNumber);
                db.AddInParameter(cmd, "@UserCode", DbType.String, userCode);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public long AddQuotation(long inquiryId, string owner, string supplierName, string directSupplierName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // One batch inserts the quotation and sets the inquiry to status 1, which moves it out
            // of GetWaitInquirys. The UPDATE has no status condition, so it sets 1 whatever the
            // current status, including 2. SCOPE_IDENTITY still returns the quotation's id because
            // the UPDATE creates no identity value. Delivery way is fixed to 1 with an empty name.
            using (DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO telvalio.dbo.PurchaseHelperQuotation (PurchaseHelperInquireListID, Owner, SupplierNameOfQuatation, DirectSupplierName, DelieryWayId, DelieryWayName, QuotationDate)
VALUES (@Id, @Owner, @SupplierName, @DirectSupplierName, 1, '', GETDATE());
UPDATE telvalio.dbo.PurchaseHelperInquireList SET InquiryStatus=1 WHERE PurchaseHelperInquireListID=@Id;
SELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, inquiryId);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                db.AddInParameter(cmd, "@SupplierName", DbType.String, supplierName);
                db.AddInParameter(cmd, "@DirectSupplierName", DbType.String, directSupplierName);
                return Convert.ToInt64(db.ExecuteScalar(cmd));
            }
        }

        public void AddQuotationItem(long quotationId, decimal price, float number, int unitId, bool isTax, string purity)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Qty and IsStock are fixed to 1; Currency and DeliveryDay are not written by this
            // insert.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperQuotationItem (PurchaseHelperQuotationID, Price, Number, UnitId, Qty, IsTax, IsStock, Purity) VALUES (@Id, @Price, @Number, @UnitId, 1, @IsTax, 1, @Purity)"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, quotationId);
                db.AddInParameter(cmd, "@Price", DbType.Decimal, price);
                db.AddInParameter(cmd, "@Number", DbType.Double, number);
                db.AddInParameter(cmd, "@UnitId", DbType.Int32, unitId);
                db.AddInParameter(cmd, "@IsTax", DbType.Boolean, isTax);
                db.AddInParameter(cmd, "@Purity", DbType.String, purity);
                db.ExecuteNonQuery(cmd);
            }
        }

        public DataTable GetNationality()
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Same query as GetAllNationality, returned as a table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT NationalityID, Nationality, Nationality_EN FROM telvalio.dbo.Nationality ORDER BY NationalityID"))
            {
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetUserNationality(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The inner join gives an empty table when the user is unknown or their NationalityID
            // matches no nationality.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT n.NationalityID, n.Nationality, n.Nationality_EN FROM telvalio.dbo.TelvaLioUser u INNER JOIN telvalio.dbo.Nationality n ON n.NationalityID=u.NationalityID WHERE u.user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetSupplierOfProduct(string cbsid, string cbNumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns the supplier only when it lists this product, so an empty table means the
            // pair does not exist.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT s.CBSID, s.SupplierCName, s.SupplierEName, s.SNationality FROM chembook.dbo.ChemBookSupplier s INNER JOIN chembook.dbo.ChemBookSupplierProduct p ON p.CBSID=s.CBSID WHERE s.CBSID=@CBSID AND p.CBNumber=@CBNumber"))
            {
                db.AddInParameter(cmd, "@CBSID", DbType.String, cbsid);
                db.AddInParameter(cmd, "@CBNumber", DbType.String, cbNumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        private static DataTable Query(Database db, string sql, long id)
        {
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, id);
                // Copy detaches the table from the set returned by ExecuteDataSet, since a
                // DataTable can belong to only one DataSet and GetInquiry adds it to its own.
                DataTable dt = db.ExecuteDataSet(cmd).Tables[0].Copy();
                // Every result table is named "Table" by default and a DataSet rejects duplicate
                // names, so the name mixes the id and the SQL hash to keep the four tables of one
                // inquiry distinct: for id 42 it becomes "Table42_" followed by the hash.
                dt.TableName = "Table" + id + "_" + sql.GetHashCode();
                return dt;
            }
        }

        /// <summary>
        /// Binds the paging and filter parameters common to both inquiry lists and returns the
        /// DataSet, one table for the single SELECT.
        /// </summary>
        private static DataSet Page(string sql, string owner, string cas, int skip, int take, DateTime? since)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@Skip", DbType.Int32, skip);
                db.AddInParameter(cmd, "@Take", DbType.Int32, take);
                // @Since is bound only when a cutoff is given, so SQL that references @Since must
                // receive a value or the server reports an undeclared variable.
                if (since.HasValue)
                {
                    db.AddInParameter(cmd, "@Since", DbType.DateTime, since.Value);
                }
                return db.ExecuteDataSet(cmd);
            }
        }
    

        /// <summary>
        /// 报价（ids 为以-分隔的报价号或报价明细号）所属供应商运到收货地址省份的运费
        /// </summary>
        public DataTable GetSupplierFreight(string ids, long addressId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // For each distinct quotation owner, freight is the highest row for the address's
            // province, else the highest row for ProvinceID 0, else 0. The ids are wrapped as
            // "-5-17-" and matched against "%-id-%", so 1 cannot match 12, and each number is
            // tried as both a quotation id and an item id; the LEFT JOIN keeps quotations that
            // have no items. If the address id is not found, the CROSS JOIN returns no rows.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT o.Owner, COALESCE((SELECT MAX(f.Freight) FROM telvalio.dbo.PurchaseHelperSupplierFreight f WHERE f.Owner=o.Owner AND f.ProvinceID=a.ProvinceID), " +
                "(SELECT MAX(f.Freight) FROM telvalio.dbo.PurchaseHelperSupplierFreight f WHERE f.Owner=o.Owner AND f.ProvinceID=0), 0) AS Freight " +
                "FROM (SELECT DISTINCT q.Owner FROM telvalio.dbo.PurchaseHelperQuotation q LEFT JOIN telvalio.dbo.PurchaseHelperQuotationItem i ON i.PurchaseHelperQuotationID=q.PurchaseHelperQuotationID " +
                "WHERE CONCAT('-', @Ids, '-') LIKE CONCAT('%-', q.PurchaseHelperQuotationID, '-%') OR CONCAT('-', @Ids, '-') LIKE CONCAT('%-', i.PurchaseHelperQuotationItemID, '-%')) o " +
                "CROSS JOIN (SELECT ProvinceID FROM telvalio.dbo.PurchaseHelperGoodsRecipientAddress WHERE PurchaseHelperGoodsRecipientAddressID=@AddressId) a ORDER BY o.Owner"))
            {
                db.AddInParameter(cmd, "@Ids", DbType.String, ids);
                db.AddInParameter(cmd, "@AddressId", DbType.Int64, addressId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 新建总订单，返回其编号
        /// </summary>
        public long AddSaleOrderTotal(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The total starts at 0 and each AddSaleOrder call adds its amount to it; the new
            // total id is returned.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperCustomerPurchaseOrdersTotal (User_Name, TotalPrice, InputTime) VALUES (@UserName, 0, GETDATE());\nSELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return Convert.ToInt64(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// 新建销售订单及其待付款信息，并计入总订单金额，返回订单号
        /// </summary>
        public long AddSaleOrder(long parentSaleOrderId, string saleCompanyId, int invoiceType, string userName, long addressId, long billingInfoId, decimal receivPrice)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The order row and its payment row are written by two separate commands, and no
            // transaction is opened here, so the order exists before the payment row and total
            // update are written. New orders start at Status 0.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperSaleOrder (ParentSaleOrderId, SaleCompanyId, InvoiceType, User_Name, Status, GoodsRecipientAddressId, BillingInfoId, InputTime) " +
                "VALUES (@ParentSaleOrderId, @SaleCompanyId, @InvoiceType, @UserName, 0, @AddressId, @BillingInfoId, GETDATE());\nSELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@ParentSaleOrderId", DbType.Int64, parentSaleOrderId);
                db.AddInParameter(cmd, "@SaleCompanyId", DbType.String, saleCompanyId);
                db.AddInParameter(cmd, "@InvoiceType", DbType.Int32, invoiceType);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@AddressId", DbType.Int64, addressId);
                db.AddInParameter(cmd, "@BillingInfoId", DbType.Int64, billingInfoId);
                long saleOrderId = Convert.ToInt64(db.ExecuteScalar(cmd));
                // The same ReceivPrice is stored on the payment row and added to the parent total:
                // two orders of 100.00 and 250.50 take a total from 0 to 350.50. If no total has
                // that id, the UPDATE changes nothing and raises no error.
                using (DbCommand pay = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperSaleOrderPayment (SaleOrderId, PayStatus, ReceivPrice) VALUES (@SaleOrderId, @PayStatus, @ReceivPrice); " +
                    "UPDATE telvalio.dbo.PurchaseHelperCustomerPurchaseOrdersTotal SET TotalPrice=TotalPrice+@ReceivPrice WHERE PurchaseHelperCustomerPurchaseOrdersTotalID=@ParentSaleOrderId"))
                {
                    db.AddInParameter(pay, "@SaleOrderId", DbType.Int64, saleOrderId);
                    // The pay status is stored as this literal text, so readers must compare
                    // against the exact string.
                    db.AddInParameter(pay, "@PayStatus", DbType.String, "未付款");
                    db.AddInParameter(pay, "@ReceivPrice", DbType.Decimal, receivPrice);
                    db.AddInParameter(pay, "@ParentSaleOrderId", DbType.Int64, parentSaleOrderId);
                    db.ExecuteNonQuery(pay);
                }
                return saleOrderId;
            }
        }

        /// <summary>
        /// 销售订单的产品行（即供应商的采购单明细）
        /// </summary>
        public void AddSaleOrderItem(long saleOrderId, string owner, string customer, string productName, string cas, float number, long unitId, int qty, decimal price, decimal payPrice, long quotationItemId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Each item starts at DeliveryStatus 0 with the server time and keeps the quotation
            // item id it came from; a null cas is stored as ''.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseOrderItem (Owner, Customer, ProductName, Cas, Number, UnitId, Qty, Price, PayPrice, DeliveryStatus, SaleOrderId, PurchaseHelperQuotationItemID, CreateDate) " +
                "VALUES (@Owner, @Customer, @ProductName, @Cas, @Number, @UnitId, @Qty, @Price, @PayPrice, 0, @SaleOrderId, @QuotationItemId, GETDATE())"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                db.AddInParameter(cmd, "@Customer", DbType.String, customer);
                db.AddInParameter(cmd, "@ProductName", DbType.String, productName);
                db.AddInParameter(cmd, "@Cas", DbType.String, cas ?? "");
                db.AddInParameter(cmd, "@Number", DbType.Single, number);
                db.AddInParameter(cmd, "@UnitId", DbType.Int64, unitId);
                db.AddInParameter(cmd, "@Qty", DbType.Int32, qty);
                db.AddInParameter(cmd, "@Price", DbType.Decimal, price);
                db.AddInParameter(cmd, "@PayPrice", DbType.Decimal, payPrice);
                db.AddInParameter(cmd, "@SaleOrderId", DbType.Int64, saleOrderId);
                db.AddInParameter(cmd, "@QuotationItemId", DbType.Int64, quotationItemId);
                db.ExecuteNonQuery(cmd);
            }
        }
    

        /// <summary>
        /// 该用户询单CAS匹配其产品且关注了公众号的供应商(openid)
        /// </summary>
        public DataTable GetSendWechatPublicMessageSupplier(long inquiryId, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Matches the inquiry's CAS to products of other users (r.Owner <> i.User_Name, so the
            // buyer is not picked), then to their OpenID in the WeChat store with Subscribe = 1.
            // The i.User_Name check returns nothing unless the inquiry belongs to userName, and
            // DISTINCT gives each openid once.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT DISTINCT u.OpenID AS openid FROM telvalio.dbo.PurchaseHelperInquireList i JOIN telvalio.dbo.ResourceOfProduct r ON r.Cas = i.CAS AND r.Owner <> i.User_Name " +
                "JOIN telvalio.dbo.TelvaLioUser u ON u.user_name = r.Owner JOIN chembook.dbo.WeiXinUserStore w ON w.CBOpenID = u.OpenID WHERE i.PurchaseHelperInquireListID = @InquiryId AND i.User_Name = @UserName AND w.Subscribe = 1"))
            {
                db.AddInParameter(cmd, "@InquiryId", DbType.Int64, inquiryId);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 询单CAS匹配其产品且有邮箱的供应商：间隔天数内未发过、当天未超每日上限、重置天数内未超总上限
        /// </summary>
        public DataTable GetSendEmailSupplier(long inquiryId, int intervalDays, int maximumDaily, int resetDays, int maximumNumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            const string sent = "SELECT COUNT(*) FROM telvalio.dbo.SupplierSendEmail s WHERE s.IsSend = 1 AND CONCAT(',', s.MailTo) LIKE CONCAT('%,', u.Email, ',%') AND s.SendTime >= ";
            // A supplier passes when there were no sends since the interval cutoff, fewer than
            // maximumDaily since midnight today, and fewer than maximumNumber since the reset
            // cutoff. With maximumNumber 10, nine sends in the reset window pass and ten exclude
            // the supplier. When intervalDays is 1 or more, the interval window already covers
            // today, so any send today excludes the supplier before the daily limit applies.
            // u.Email <> '' also drops NULL emails, and a NULL RealName falls back to user_name.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT DISTINCT u.Email AS EmailOfSupplier, COALESCE(u.RealName, u.user_name) AS ContactOfSupplier, '' AS EmailVerificationCode " +
                "FROM telvalio.dbo.PurchaseHelperInquireList i JOIN telvalio.dbo.ResourceOfProduct r ON r.Cas = i.CAS AND r.Owner <> i.User_Name JOIN telvalio.dbo.TelvaLioUser u ON u.user_name = r.Owner " +
                "WHERE i.PurchaseHelperInquireListID = @InquiryId AND u.Email <> '' AND (" + sent + "@IntervalFrom) = 0 AND (" + sent + "@Today) < @MaximumDaily AND (" + sent + "@ResetFrom) < @MaximumNumber"))
            {
                db.AddInParameter(cmd, "@InquiryId", DbType.Int64, inquiryId);
                db.AddInParameter(cmd, "@IntervalFrom", DbType.DateTime, DateTime.Now.AddDays(-intervalDays));
                db.AddInParameter(cmd, "@Today", DbType.DateTime, DateTime.Today);
                db.AddInParameter(cmd, "@MaximumDaily", DbType.Int32, maximumDaily);
                db.AddInParameter(cmd, "@ResetFrom", DbType.DateTime, DateTime.Now.AddDays(-resetDays));
                db.AddInParameter(cmd, "@MaximumNumber", DbType.Int32, maximumNumber);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 记录给供应商发送的邮件
        /// </summary>
        public void AddSupplierSendEmail(string fromUserName, string toUserName, string mailTo, string mailSubject, string mailBody, string strFileName, bool isSend, string errorMessage)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Null texts are stored as '', and SendTime comes from the server clock; these rows
            // feed the send counts in GetSendEmailSupplier, which search MailTo for the
            // comma-delimited address.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.SupplierSendEmail (FromUserName, ToUserName, MailTo, MailSubject, MailBody, StrFileName, IsSend, ErrorMessage, SendTime) " +
                "VALUES (@FromUserName, @ToUserName, @MailTo, @MailSubject, @MailBody, @StrFileName, @IsSend, @ErrorMessage, GETDATE())"))
            {
                db.AddInParameter(cmd, "@FromUserName", DbType.String, fromUserName ?? "");
                db.AddInParameter(cmd, "@ToUserName", DbType.String, toUserName ?? "");
                db.AddInParameter(cmd, "@MailTo", DbType.String, mailTo ?? "");
                db.AddInParameter(cmd, "@MailSubject", DbType.String, mailSubject ?? "");
                db.AddInParameter(cmd, "@MailBody", DbType.String, mailBody ?? "");
                db.AddInParameter(cmd, "@StrFileName", DbType.String, strFileName ?? "");
                db.AddInParameter(cmd, "@IsSend", DbType.Boolean, isSend);
                db.AddInParameter(cmd, "@ErrorMessage", DbType.String, errorMessage ?? "");
                db.ExecuteNonQuery(cmd);
            }
        }
}
}
