/*
 * Stores a member's billing details in one table, with the same read, insert, update, delete and
 * default-selection pattern used for addresses. Each method creates the configured default
 * database, builds a parameterised SQL command, and returns a DataTable, a new identity or an
 * affected-row count. Both reads extend a shared SELECT prefix with their own WHERE clause. A
 * private helper binds the eight billing fields for both the insert and the update.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class InvoiceRepository : IInvoiceRepository
    {
        /// <summary>
        /// This column list is shared by both reads. It ends in a space so that a WHERE clause can
        /// be appended directly.
        /// </summary>
        private const string SelectSql = "SELECT PurchaseHelperBillingInfoID, Owner, BillingType, CompanyName, TaxNumber, RegisteredAddress, RegisteredPhone, BankName, BankAccount, IsDefault "
            + "FROM telvalio.dbo.PurchaseHelperBillingInfo ";

        /// <summary>
        /// The ordering puts a default record first whenever one exists; otherwise the newest ID
        /// comes first. An owner with no records gets an empty table.
        /// </summary>
        public DataTable Get(string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(SelectSql + "WHERE Owner=@Owner ORDER BY IsDefault DESC, PurchaseHelperBillingInfoID DESC"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// An ID that belongs to another owner yields an empty table, because the owner is also in
        /// the filter.
        /// </summary>
        public DataTable GetByPurchaseHelperBillingInfoID(long id, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(SelectSql + "WHERE PurchaseHelperBillingInfoID=@ID AND Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// The insert and SCOPE_IDENTITY() run in the same batch and scope, so the scalar is this
        /// insert's identity. Convert.ToInt64 turns the returned numeric value into the new ID.
        /// </summary>
        public long Save(string owner, int billingType, string companyName, string taxNumber, string registeredAddress, string registeredPhone, string bankName, string bankAccount, bool isDefault)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperBillingInfo (Owner,BillingType,CompanyName,TaxNumber,RegisteredAddress,RegisteredPhone,BankName,BankAccount,IsDefault) "
                + "VALUES (@Owner,@BillingType,@CompanyName,@TaxNumber,@RegisteredAddress,@RegisteredPhone,@BankName,@BankAccount,@IsDefault); SELECT SCOPE_IDENTITY()"))
            {
                AddParameters(db, cmd, owner, billingType, companyName, taxNumber, registeredAddress, registeredPhone, bankName, bankAccount);
                // IsDefault is bound separately because the shared helper also serves Change,
                // which leaves the flag untouched.
                db.AddInParameter(cmd, "@IsDefault", DbType.Boolean, isDefault);
                return System.Convert.ToInt64(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// Updates the eight billing fields of the row with the given ID and returns the affected
        /// count. The default flag changes only through SetDefault.
        /// </summary>
        public int Change(long id, string owner, int billingType, string companyName, string taxNumber, string registeredAddress, string registeredPhone, string bankName, string bankAccount)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperBillingInfo SET Owner=@Owner, BillingType=@BillingType, CompanyName=@CompanyName, TaxNumber=@TaxNumber, "
                + "RegisteredAddress=@RegisteredAddress, RegisteredPhone=@RegisteredPhone, BankName=@BankName, BankAccount=@BankAccount WHERE PurchaseHelperBillingInfoID=@ID"))
            {
                AddParameters(db, cmd, owner, billingType, companyName, taxNumber, registeredAddress, registeredPhone, bankName, bankAccount);
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// CASE sets 1 on the chosen ID and 0 on every other row of the owner in a single
        /// statement, so no moment exists with two defaults. Rows 5, 7 and 9 with id 7 end as 0, 1,
        /// 0, and the method returns 3.
        /// </summary>
        public int SetDefault(long id, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperBillingInfo SET IsDefault=CASE WHEN PurchaseHelperBillingInfoID=@ID THEN 1 ELSE 0 END WHERE Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Returns 0 when the ID is missing or belongs to another owner.
        /// </summary>
        public int Remove(long id, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("DELETE FROM telvalio.dbo.PurchaseHelperBillingInfo WHERE PurchaseHelperBillingInfoID=@ID AND Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int64, id);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// BillingType is bound as Int32; all the other fields are bound as strings.
        /// </summary>
        private static void AddParameters(Database db, DbCommand cmd, string owner, int billingType, string companyName, string taxNumber, string registeredAddress, string registeredPhone, string bankName, string bankAccount)
        {
            db.AddInParameter(cmd, "@Owner", DbType.String, owner);
            db.AddInParameter(cmd, "@BillingType", DbType.Int32, billingType);
            db.AddInParameter(cmd, "@CompanyName", DbType.String, companyName);
            db.AddInParameter(cmd, "@TaxNumber", DbType.String, taxNumber);
            db.AddInParameter(cmd, "@RegisteredAddress", DbType.String, registeredAddress);
            db.AddInParameter(cmd, "@RegisteredPhone", DbType.String, registeredPhone);
            db.AddInParameter(cmd, "@BankName", DbType.String, bankName);
            db.AddInParameter(cmd, "@BankAccount", DbType.String, bankAccount);
        }
    }
}
