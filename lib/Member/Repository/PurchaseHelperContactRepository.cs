/*
 * Loads and saves a member's purchase-helper contact as a PurchaseHelperContact object keyed by
 * Owner. Get maps the first matching row into that object. Add and Update share one helper that
 * binds all six fields from the object and opens the configured default database.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Infrastructure.UnitOfWork;
using Com.ZenmeTro.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class PurchaseHelperContactRepository : IPurchaseHelperContactRepository
    {
        private readonly IUnitOfWork _uow;

        public PurchaseHelperContactRepository(IUnitOfWork uow)
        {
            this._uow = uow;
        }

        public PurchaseHelperContact Get(string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT Owner, CompanyName, Contact, Mobile, QQ, Email FROM telvalio.dbo.PurchaseHelperContact WHERE Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                DataTable dt = db.ExecuteDataSet(cmd).Tables[0];
                // A missing owner returns null, so callers must check the result before using it.
                if (dt.Rows.Count == 0)
                {
                    return null;
                }
                DataRow row = dt.Rows[0];
                // ToString turns DBNull into an empty string, so a stored NULL reads back as ''.
                // If several rows share the owner, only the first is used.
                return new PurchaseHelperContact(row["CompanyName"].ToString(), row["Contact"].ToString(), row["Mobile"].ToString(), row["Owner"].ToString())
                {
                    QQ = row["QQ"].ToString(),
                    Email = row["Email"].ToString()
                };
            }
        }

        public void Add(PurchaseHelperContact contact)
        {
            // Add does not look for an existing row with this owner; Update is the path for a row
            // that already exists.
            Execute("INSERT INTO telvalio.dbo.PurchaseHelperContact (Owner,CompanyName,Contact,Mobile,QQ,Email) VALUES (@Owner,@CompanyName,@Contact,@Mobile,@QQ,@Email)", contact);
        }

        public void Update(PurchaseHelperContact contact)
        {
            // Owner serves only as the key; every other field is overwritten from the object,
            // including values that are null.
            Execute("UPDATE telvalio.dbo.PurchaseHelperContact SET CompanyName=@CompanyName, Contact=@Contact, Mobile=@Mobile, QQ=@QQ, Email=@Email WHERE Owner=@Owner", contact);
        }

        /// <summary>
        /// contact must be non-null, since each of its properties is read to bind a parameter.
        /// </summary>
        private static void Execute(string sql, PurchaseHelperContact contact)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, contact.Owner);
                db.AddInParameter(cmd, "@CompanyName", DbType.String, contact.CompanyName);
                db.AddInParameter(cmd, "@Contact", DbType.String, contact.Contact);
                db.AddInParameter(cmd, "@Mobile", DbType.String, contact.Mobile);
                db.AddInParameter(cmd, "@QQ", DbType.String, contact.QQ);
                db.AddInParameter(cmd, "@Email", DbType.String, contact.Email);
                db.ExecuteNonQuery(cmd);
            }
        }
    }
}
