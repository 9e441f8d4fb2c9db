/*
 * Stores a user's collection bank accounts in PurchaseHelperCollectionsAccount through Enterprise
 * Library. Each method gets the default database and runs one parameterized text command.
 * Ownership is enforced in SQL through the Owner column. ChangeDefault is the only method here
 * that writes IsDefault.
 */
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class CollectionsAccountRepository : ICollectionsAccountRepository
    {
        public DataTable GetAccounts(string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Default account first, then newest id first; an owner with no accounts gets an empty
            // table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT PurchaseHelperCollectionsAccountID, Owner, BankName, RegistrationName, BankAccountNo, IsDefault "
                + "FROM telvalio.dbo.PurchaseHelperCollectionsAccount WHERE Owner=@Owner ORDER BY IsDefault DESC, PurchaseHelperCollectionsAccountID DESC"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 设为默认账户（同一用户的其它账户取消默认；只改所有者本人的账户）
        /// </summary>
        public int ChangeDefault(int id, string owner)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The subquery finds the owner of account @ID, and the outer WHERE also requires that
            // owner to equal @Owner. An id that is unknown or belongs to someone else therefore
            // updates nothing and returns 0. Example: for accounts 5, 7 and 9 of one owner,
            // ChangeDefault(7, owner) sets 7 to 1, sets 5 and 9 to 0, and returns 3.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.PurchaseHelperCollectionsAccount SET IsDefault=CASE WHEN PurchaseHelperCollectionsAccountID=@ID THEN 1 ELSE 0 END "
                + "WHERE Owner=(SELECT o.Owner FROM (SELECT Owner FROM telvalio.dbo.PurchaseHelperCollectionsAccount WHERE PurchaseHelperCollectionsAccountID=@ID) o) AND Owner=@Owner"))
            {
                db.AddInParameter(cmd, "@ID", DbType.Int32, id);
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                return db.ExecuteNonQuery(cmd);
            }
        }

        public int Add(string owner, string bankName, string registrationName, string bankAccountNo)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // SCOPE_IDENTITY in the same batch returns the new account id, converted to int;
            // IsDefault is not written here.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.PurchaseHelperCollectionsAccount (Owner,BankName,RegistrationName,BankAccountNo) "
                + "VALUES (@Owner,@BankName,@RegistrationName,@BankAccountNo); SELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                db.AddInParameter(cmd, "@BankName", DbType.String, bankName);
                db.AddInParameter(cmd, "@RegistrationName", DbType.String, registrationName);
                db.AddInParameter(cmd, "@BankAccountNo", DbType.String, bankAccountNo);
                return System.Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }
    }
}
