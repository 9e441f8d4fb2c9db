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
            return GetValidateCode("SELECT TOP 1 id, code, inputTime, type FROM telvalio.dbo.MobileValidateCode_User WHERE mobile=@Account AND type=@Type ORDER BY id DESC", mobile, type);
        }

        public int UpdateMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type)
        {
            return SaveValidateCode("UPDATE telvalio.dbo.MobileValidateCode_User SET code=@Code, inputTime=@InputTime WHERE mobile=@Account AND type=@Type", mobile, code, inputTime, type);
        }

        public int AddMobileValidateCodeUser(string mobile, string code, DateTime inputTime, int type)
        {
            return SaveValidateCode("INSERT INTO telvalio.dbo.MobileValidateCode_User (mobile, code, inputTime, type) VALUES (@Account, @Code, @InputTime, @Type)", mobile, code, inputTime, type);
        }

        public DataTable GetEmailValidateCode_User(string email, int type)
        {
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
