using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Member.Member;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Member.Repository
{
    public class MemberRepository : IMemberRepository
    {
        public DataTable GetMemberInfo(string userName)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT user_name AS UserName, RealName AS NameOfPerson, Email FROM telvalio.dbo.TelvaLioUser WHERE user_name=@UserName AND IsLock=0"))
            {
                db.AddInParameter(cmd, "@UserName", DbType.String, userName);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        public DataTable GetMemberInfoByOpenId(string openId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT user_name AS UserName FROM telvalio.dbo.TelvaLioUser WHERE OpenID=@OpenID AND IsLock=0"))
            {
                db.AddInParameter(cmd, "@OpenID", DbType.String, openId);
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 采购帮联系人：按联系人、手机、QQ 任一相符（email 不为空时只按 email）
        /// </summary>
        public DataTable GetContacts(string contact, string mobile, string qq, string email)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(@"SELECT Owner, CompanyName, Contact, Mobile, QQ, Email FROM telvalio.dbo.PurchaseHelperContact
WHERE (@Email<>'' AND Email=@Email) OR (@Email='' AND ((@Contact<>'' AND Contact=@Contact) OR (@Mobile<>'' AND Mobile=@Mobile) OR (@QQ<>'' AND QQ=@QQ)))"))
            {
                db.AddInParameter(cmd, "@Contact", DbType.String, contact ?? "");
                db.AddInParameter(cmd, "@Mobile", DbType.String, mobile ?? "");
                db.AddInParameter(cmd, "@QQ", DbType.String, qq ?? "");
                db.AddInParameter(cmd, "@Email", DbType.String, email ?? "");
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// 更新联系人姓名或邮箱（null 的不改），没有联系人记录时新建
        /// </summary>
        public void UpdateContact(string owner, string contact, string email)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand(@"UPDATE telvalio.dbo.PurchaseHelperContact SET Contact=COALESCE(@Contact, Contact), Email=COALESCE(@Email, Email) WHERE Owner=@Owner;
INSERT INTO telvalio.dbo.PurchaseHelperContact (Owner, Contact, Email) SELECT @Owner, @Contact, @Email FROM (SELECT 1 AS One) t WHERE NOT EXISTS (SELECT 1 FROM telvalio.dbo.PurchaseHelperContact c WHERE c.Owner=@Owner)"))
            {
                db.AddInParameter(cmd, "@Owner", DbType.String, owner);
                db.AddInParameter(cmd, "@Contact", DbType.String, contact);
                db.AddInParameter(cmd, "@Email", DbType.String, email);
                db.ExecuteNonQuery(cmd);
            }
        }
    }
}
