/*
 * Manages verification codes sent to mobile numbers and email addresses, and binds those contacts
 * to a user account. The code methods for both channels go through GetValidateCode and
 * SaveValidateCode. Those helpers bind the phone or email to the common @Account parameter, so
 * they serve both tables. Binding, unbinding and email edits go through ExecuteForUser, which adds
 * @Value only when a value is given. PhoneUserRelate counts other verified owners first and
 * updates only afterwards, as two separate commands.
 */
using System;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class PersonalInfoRepository : IPersonalInfoRepository
    {
        public DataTable GetMobileValidateCode_User(string mobile, int type)
        {
            // TOP 1 with the highest id returns only the newest code for this account and type. An
            // empty table means no code exists.
            return GetValidateCode("SELECT TOP 1 id, code, inputTime, type FROM telvalio.dbo.MobileValidateCode_User WHERE mobile=@Account AND type=@Type ORDER BY id DESC", mobile, type);
        }

        /// <summary>
        /// Overwrites the code and time on every row for the account and type. A result of 0 means
        /// no row exists for that pair, which is the case AddMobileValidateCodeUser covers.
        /// </summary>
        public int UpdateMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type)
        {
            return SaveValidateCode("UPDATE telvalio.dbo.MobileValidateCode_User SET code=@Code, inputTime=@InputTime WHERE mobile=@Account AND type=@Type", mobile, code, inputTime, type);
        }

        /// <summary>
        /// Repeated inserts for the same pair leave several rows; the lookup reads the one with the
        /// highest id.
        /// </summary>
        public int AddMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type)
        {
            return SaveValidateCode("INSERT INTO telvalio.dbo.MobileValidateCode_User (mobile, code, inputTime, type) VALUES (@Account, @Code, @InputTime, @Type)", mobile, code, inputTime, type);
        }

        public DataTable GetEmailValidateCode_User(string email, int type)
        {
            // This is the email counterpart of the mobile lookup; only the table and column names
            // differ.
            return GetValidateCode("SELECT TOP 1 id, code, inputTime, type FROM telvalio.dbo.EmailValidateCode_User WHERE email=@Account AND type=@Type ORDER BY id DESC", email, type);
        }

        public int UpdateEmailValidateCode_User(string email, string code, DateTime inputTime, int type)
        {
            return SaveValidateCode("UPDATE telvalio.dbo.EmailValidateCode_User SET code=@Code, inputTime=@InputTime WHERE email=@Account AND type=@Type", email, code, inputTime, type);
        }

        public int AddEmailValidateCodeUser(string email, string code, DateTime inputTime, int type)
        {
            return SaveValidateCode("INSERT INTO telvalio.dbo.EmailValidateCode_User (email, code, inputTime, type) VALUES (@Account, @Code, @InputTime, @Type)", email, code, inputTime, type);
        }

        /// <summary>
        /// Returns the verification flags with the contact fields. Unlike the member lookups, this
        /// query does not exclude locked users.
        /// </summary>
        public DataTable GetPersonalInfo(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT user_name, Email, Mobile, EmailVerificationStatus, IsPhoneVerification FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 已绑定该手机号的用户数
        /// </summary>
        public int IsPhoneUser(string mobile)
        {
            // Counts only verified bindings, so a user with this mobile stored but unverified is
            // not counted.
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.TelvaLioUser WHERE Mobile=@Mobile AND IsPhoneVerification=1"))
            {
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                return Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// 绑定手机：-1 已被其它用户绑定，1 成功，0 失败
        /// </summary>
        public int PhoneUserRelate(string mobile, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Excludes the calling user, so binding a number the user already holds is not
            // reported as taken.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.TelvaLioUser WHERE Mobile=@Mobile AND IsPhoneVerification=1 AND user_name<>@UserName"))
            {
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                // Any other verified owner of the number makes the method return -1 before the
                // update runs.
                if (Convert.ToInt32(db.ExecuteScalar(cmd)) > 0)
                {
                    return -1;
                }
            }
            // Stores the mobile and sets the verified flag. The result is 1 if the user row was
            // updated and 0 if no row has that user name.
            return ExecuteForUser("UPDATE telvalio.dbo.TelvaLioUser SET Mobile=@Value, IsPhoneVerification=1 WHERE user_name=@UserName", mobile, userName) > 0 ? 1 : 0;
        }

        public int PhoneUserUnBind(string userName)
        {
            // Null skips @Value, which this SQL does not use. The IsPhoneVerification=1 filter
            // makes a repeated unbind return 0, and the stored mobile is kept.
            return ExecuteForUser("UPDATE telvalio.dbo.TelvaLioUser SET IsPhoneVerification=0 WHERE user_name=@UserName AND IsPhoneVerification=1", null, userName);
        }

        public int EmailUserRelate(string email, string userName)
        {
            // Stores the email and sets EmailVerificationStatus to 1 in one update, returning the
            // affected count.
            return ExecuteForUser("UPDATE telvalio.dbo.TelvaLioUser SET Email=@Value, EmailVerificationStatus=1 WHERE user_name=@UserName", email, userName);
        }

        public int EmailUserUnBind(string userName)
        {
            return ExecuteForUser("UPDATE telvalio.dbo.TelvaLioUser SET EmailVerificationStatus=0 WHERE user_name=@UserName AND EmailVerificationStatus=1", null, userName);
        }

        public int EditPersonalEmail(string newEmail, string userName)
        {
            // Changes the address and leaves EmailVerificationStatus as it is.
            return ExecuteForUser("UPDATE telvalio.dbo.TelvaLioUser SET Email=@Value WHERE user_name=@UserName", newEmail, userName);
        }

        private static int ExecuteForUser(string sql, string value, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                if (value != null)
                {
                    db.AddInParameter(cmd, "@Value", DbType.String, value);
                }
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteNonQuery(cmd);
            }
        }

        private static DataTable GetValidateCode(string sql, string account, int type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@Account", DbType.String, account);
                db.AddInParameter(cmd, "@Type", DbType.Int32, type);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// Serves both updates and inserts, so each SQL string passed in must use all four
        /// parameter names.
        /// </summary>
        private static int SaveValidateCode(string sql, string account, string code, DateTime inputTime, int type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(sql))
            {
                db.AddInParameter(cmd, "@Account", DbType.String, account);
                db.AddInParameter(cmd, "@Code", DbType.String, code);
                db.AddInParameter(cmd, "@InputTime", DbType.DateTime, inputTime);
                db.AddInParameter(cmd, "@Type", DbType.Int32, type);
                return db.ExecuteNonQuery(cmd);
            }
        }
    }
}
