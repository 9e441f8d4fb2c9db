using System.Data;
using System.Data.Common;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Commodity.Repository.ChemicalPrice
{
    public class InquiryRepository : IInquiryRepository
    {
        /// <summary>
        /// 新建一张询价单，返回询价单号
        /// </summary>
        public object AddWebUserEnquiry(string userName, string cbnumber)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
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
            string names = string.Join(", ", cbsids.Select((id, i) => "@CBSID" + i));
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT CBSID, COALESCE(NULLIF(SupplierCName, ''), SupplierEName) AS CompanyName, Email FROM chembook.dbo.ChemBookSupplier WHERE CBSID IN (" + names + ") ORDER BY CBSID"))
            {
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
    }
}
