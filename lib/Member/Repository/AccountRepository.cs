/*
 * Implements IAccountRepository with Enterprise Library data access. Each method asks
 * DatabaseFactory for the configured default database, builds a text command, adds typed input
 * parameters, runs it and disposes the command. Times written here come from GETDATE() on the
 * database server, so a since value passed to GetLoginFailCount is compared against that clock.
 * GetMobileValidateCode and SaveMobileValidateCode work as a pair: the id the first returns tells
 * the second whether to update or insert.
 */
using System;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class AccountRepository : IAccountRepository
    {
        /// <summary>
        /// Returns how many users have exactly this user name under the column's collation; 0 means
        /// the name is free.
        /// </summary>
        public int RepeaterUserName(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }

        public DataTable GetUser(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns the stored password value alongside the lock flag so the caller can check
            // both; an unknown user yields an empty table, not null.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT user_name, password, Mobile, Email, IsLock FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetUsersByPhone(string mobile)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Only users whose phone is marked verified are returned, with the lowest UserID
            // first.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT user_name, IsLock FROM telvalio.dbo.TelvaLioUser WHERE Mobile=@Mobile AND IsPhoneVerification=1 ORDER BY UserID"))
            {
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public int AddUser(string userName, string md5Password, string mobile, string email, bool isPhoneVerification)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Both statements share one batch, so SCOPE_IDENTITY returns the identity generated by
            // this insert, converted to int. RegisterTime is set by the server.
            using (DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO telvalio.dbo.TelvaLioUser(user_name, password, Mobile, Email, IsPhoneVerification, RegisterTime)
VALUES(@UserName, @Password, @Mobile, @Email, @IsPhoneVerification, GETDATE()); SELECT SCOPE_IDENTITY()"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Password", DbType.String, md5Password);
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                db.AddInParameter(cmd, "@Email", DbType.String, email);
                db.AddInParameter(cmd, "@IsPhoneVerification", DbType.Boolean, isPhoneVerification);
                return Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }

        public int BindWeiXinUser(string openId, string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The first statement removes this open id from whichever users held it, so through
            // this method it ends up on one user only. The result adds up rows from both
            // statements. Moving an id from user A to user B returns 2. If userName does not
            // exist, the id is still cleared from A and 1 is returned.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.TelvaLioUser SET OpenID=NULL WHERE OpenID=@OpenID; UPDATE telvalio.dbo.TelvaLioUser SET OpenID=@OpenID WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@OpenID", DbType.String, openId);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteNonQuery(cmd);
            }
        }

        public int GetLoginFailCount(string userName, DateTime since)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Counts only Status 1 records at or after since; for example, a since 30 minutes back
            // counts the status-1 rows saved in that window.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.LoginRecord WHERE UserName=@UserName AND Status=1 AND LoginTime>=@Since"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Since", DbType.DateTime, since);
                return Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }

        public int SaveLoginRecord(string userName, int status, string ip, string channel)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Status is stored as given and LoginTime from the server clock; GetLoginFailCount
            // counts only rows saved with status 1.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.LoginRecord(UserName, Status, IP, Channel, LoginTime) VALUES(@UserName, @Status, @IP, @Channel, GETDATE())"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@Status", DbType.Int32, status);
                db.AddInParameter(cmd, "@IP", DbType.String, ip);
                db.AddInParameter(cmd, "@Channel", DbType.String, channel);
                return db.ExecuteNonQuery(cmd);
            }
        }

        public DataTable GetSubscribeMsg(string openId, int msgType)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // An empty table means no choice has been saved for this open id and message type.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT Subscribe FROM telvalio.dbo.WeiXinSubscribeMsg WHERE OpenID=@OpenID AND MsgType=@MsgType"))
            {
                db.AddInParameter(cmd, "@OpenID", DbType.String, openId);
                db.AddInParameter(cmd, "@MsgType", DbType.Int32, msgType);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public int SaveSubscribeMsg(string openId, int msgType, int subscribe)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Delete then insert leaves one row per open id and message type. The return is the
            // rows deleted plus 1: 2 when one row was replaced, 1 on a first save.
            using (DbCommand cmd = db.GetSqlStringCommand(@"DELETE FROM telvalio.dbo.WeiXinSubscribeMsg WHERE OpenID=@OpenID AND MsgType=@MsgType;
INSERT INTO telvalio.dbo.WeiXinSubscribeMsg(OpenID, MsgType, Subscribe, UpdateTime) VALUES(@OpenID, @MsgType, @Subscribe, GETDATE())"))
            {
                db.AddInParameter(cmd, "@OpenID", DbType.String, openId);
                db.AddInParameter(cmd, "@MsgType", DbType.Int32, msgType);
                db.AddInParameter(cmd, "@Subscribe", DbType.Int32, subscribe);
                return db.ExecuteNonQuery(cmd);
            }
        }

        public int GetFreeMemberApplyCount(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Counts applications of every type for the user.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT COUNT(*) FROM telvalio.dbo.FreeMemberApply WHERE UserName=@UserName"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return Convert.ToInt32(db.ExecuteScalar(cmd));
            }
        }

        /// <summary>
        /// 以该手机号注册（或填写该手机号）的用户名
        /// </summary>
        public string HavePhoneUser(string mobile)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // A match on either column counts, so a user whose name is the number is also found.
            // TOP 1 without ORDER BY returns an arbitrary user when several match.
            // Convert.ToString turns the null from a missing row into an empty string.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 1 user_name FROM telvalio.dbo.TelvaLioUser WHERE user_name=@Mobile OR Mobile=@Mobile"))
            {
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                return Convert.ToString(db.ExecuteScalar(cmd));
            }
        }

        public int AddFreeMemberApply(string userName, int type)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // ApplyTime comes from the server clock.
            using (DbCommand cmd = db.GetSqlStringCommand("INSERT INTO telvalio.dbo.FreeMemberApply(UserName, ApplyType, ApplyTime) VALUES(@UserName, @ApplyType, GETDATE())"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                db.AddInParameter(cmd, "@ApplyType", DbType.Int32, type);
                return db.ExecuteNonQuery(cmd);
            }
        }

        public DataTable GetLargeStockSet(int id)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // An unknown id yields an empty table.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT LargeStockSetID, UserName, Code, IsRequestAuthorization FROM telvalio.dbo.LargeStockSet WHERE LargeStockSetID=@Id"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int32, id);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public int RequestAuthorizationLargeStockSet(int id, string ip)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The IsRequestAuthorization=0 guard makes this a one-time switch. The first call
            // records IP and time and returns 1; later calls, or an unknown id, return 0.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.LargeStockSet SET IsRequestAuthorization=1, RequestIP=@IP, RequestTime=GETDATE() WHERE LargeStockSetID=@Id AND IsRequestAuthorization=0"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int32, id);
                db.AddInParameter(cmd, "@IP", DbType.String, ip);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 公众号带参数二维码场景
        /// </summary>
        public DataTable GetWeiXinRQCodeScene(string sceneId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT SceneID, Type, UserName, SceneReplyMsg FROM telvalio.dbo.WeiXinRQCodeScene WHERE SceneID=@SceneID"))
            {
                db.AddInParameter(cmd, "@SceneID", DbType.String, sceneId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public int UpdateCompanyName(string userName, string companyName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Returns 0 when no user has that name.
            using (DbCommand cmd = db.GetSqlStringCommand("UPDATE telvalio.dbo.TelvaLioUser SET CompanyName_CN=@CompanyName WHERE user_name=@UserName"))
            {
                db.AddInParameter(cmd, "@CompanyName", DbType.String, companyName);
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 活动注册的手机验证码(MobileValidateCode_User 中 type 0)
        /// </summary>
        public DataTable GetMobileValidateCode(string mobile)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // Picks the newest row by highest id, with type fixed at 0, and returns its id so
            // SaveMobileValidateCode can overwrite it.
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT TOP 1 id, code, inputTime FROM telvalio.dbo.MobileValidateCode_User WHERE mobile=@Mobile AND type=@Type ORDER BY id DESC"))
            {
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                db.AddInParameter(cmd, "@Type", DbType.Int32, 0);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public int SaveMobileValidateCode(long id, string mobile, string code, DateTime inputTime)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // With id > 0 the row is updated by id alone, so the id must be one read for this
            // mobile; 0 or less inserts a new type-0 row. Example: GetMobileValidateCode returns
            // id 42, so saving with 42 overwrites that code; when no row is found, passing 0
            // inserts one.
            using (DbCommand cmd = db.GetSqlStringCommand(id > 0
                ? "UPDATE telvalio.dbo.MobileValidateCode_User SET code=@Code, inputTime=@InputTime WHERE id=@Id"
                : "INSERT INTO telvalio.dbo.MobileValidateCode_User (mobile, code, inputTime, type) VALUES (@Mobile, @Code, @InputTime, @Type)"))
            {
                db.AddInParameter(cmd, "@Id", DbType.Int64, id);
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile);
                db.AddInParameter(cmd, "@Code", DbType.String, code);
                db.AddInParameter(cmd, "@InputTime", DbType.DateTime, inputTime);
                db.AddInParameter(cmd, "@Type", DbType.Int32, 0);
                return db.ExecuteNonQuery(cmd);
            }
        }
    }
}
