using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Infrastructure.Configurations;
using System.Data.Common;
using System.Data;
using System;
using Com.ZenmeTro.Commodity.ChemicalPrice;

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
            return Query(@"SELECT COUNT(*) AS SupplierDataCount FROM telvalio.dbo.PurchaseHelperInquireList WHERE Supplier_User_Name=@UserName;
SELECT COUNT(*) AS CustomerDataCount FROM telvalio.dbo.PurchaseHelperInquireList WHERE User_Name=@UserName", userName);
        }

        /// <summary>
        /// 客户询价/样品列表
        /// </summary>
        public DataSet GetInquiryByMark(string userName)
        {
            return Query(@"SELECT PurchaseHelperInquireListID, ProductName, CAS, InquiryStatus, InputTime FROM telvalio.dbo.PurchaseHelperInquireList
WHERE User_Name=@UserName ORDER BY InputTime DESC", userName);
        }

        public DataSet GetBusinessModel()
        {
            return Query("SELECT BusinessModelID, BusinessModel, BusinessModel_EN FROM telvalio.dbo.BusinessModel ORDER BY BusinessModelID", null);
        }

        public DataSet GetCompanytype()
        {
            return Query("SELECT CompanyTypeID, CompanyType, CompanyType_EN FROM telvalio.dbo.CompanyType ORDER BY CompanyTypeID", null);
        }

        public DataSet GetAllNationality()
        {
            return Query("SELECT NationalityID, Nationality, Nationality_EN FROM telvalio.dbo.Nationality ORDER BY NationalityID", null);
        }

        public DataSet GetAreaOfInterest()
        {
            return Query("SELECT AreaOfInterestID, AreaOfInterest, AreaOfInterest_EN FROM telvalio.dbo.AreaOfInterest ORDER BY AreaOfInterestID", null);
        }

        public DataTable GetPersonalInfo(string userName)
        {
            return Query(@"SELECT user_name, RealName, CompanyName_CN, CompanyName_EN, Email, Mobile, Tel, Address, NationalityID, ProvinceID, CityID, BusinessModelID, CompanyTypeID, AreaOfInterestID
FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName", userName).Tables[0];
        }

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
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CityId, city, city_EN FROM telvalio.dbo.City WHERE provparentId=@ProvinceID ORDER BY CityId"))
            {
                db.AddInParameter(cmd, "@ProvinceID", DbType.Int32, provinceId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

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
    }
}
