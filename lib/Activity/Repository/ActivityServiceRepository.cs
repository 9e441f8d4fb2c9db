/*
 * Implements IActivityServiceRepository with parameterized SQL text run through Enterprise
 * Library's Database against telvalio and chembook tables. Every public method creates the default
 * configured Database itself. The private helpers Command, Table and Execute bind alternating
 * name/value pairs and return either the first result table or the affected row count. Several
 * inserts are written as INSERT ... SELECT ... WHERE NOT EXISTS, so a call for a pair that is
 * already stored inserts nothing and returns 0. Counters such as chances, stock, likes and votes
 * are changed with relative UPDATEs, and the paired counter update runs only after its insert
 * added a row.
 */
using System;
using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Com.ZenmeTro.Activity;

namespace Com.ZenmeTro.Activity.Repository
{
    public class ActivityServiceRepository : IActivityServiceRepository
    {

        /// <summary>
        /// 记录扫描活动场景二维码的微信用户(同一场景一人一条)
        /// </summary>
        public int SaveActivitySceneRQCode(string sceneId, string openId)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // The row source is a one-row derived table, so the NOT EXISTS filter chooses between
            // inserting one row and inserting none. ExecuteNonQuery therefore returns 1 for a new
            // SceneID/OpenID pair and 0 for a repeat, and InputTime comes from the database
            // server's GETDATE().
            using (DbCommand cmd = db.GetSqlStringCommand(@"INSERT INTO telvalio.dbo.WeiXinActivitySceneRQCode(SceneID, OpenID, InputTime)
SELECT @SceneID, @OpenID, GETDATE() FROM (SELECT 1 AS One) t WHERE NOT EXISTS (SELECT 1 FROM telvalio.dbo.WeiXinActivitySceneRQCode s WHERE s.SceneID=@SceneID AND s.OpenID=@OpenID)"))
            {
                db.AddInParameter(cmd, "@SceneID", DbType.String, sceneId);
                db.AddInParameter(cmd, "@OpenID", DbType.String, openId);
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// Shared SELECT and FROM for prize-record queries. The inner join to WeiXinActivityPrize
        /// on Phase and Level supplies PrizeName. The left join to the user store keeps records
        /// with no matching CBOpenID, whose NickName is then null. The trailing space lets callers
        /// append a WHERE clause directly.
        /// </summary>
        private const string PrizeSelect = @"SELECT p.PrizeID, p.Phase, p.OpenID, u.NickName, p.Level, a.PrizeName, p.ExtractTime, p.Receive, p.Contact, p.Mobile, p.Address
FROM telvalio.dbo.WeiXinActivityScratchPrize p JOIN telvalio.dbo.WeiXinActivityPrize a ON a.Phase=p.Phase AND a.Level=p.Level
LEFT JOIN chembook.dbo.WeiXinUserStore u ON u.CBOpenID=p.OpenID ";

        private static DbCommand Command(Database db, string sql, params object[] nameValues)
        {
            DbCommand cmd = db.GetSqlStringCommand(sql);
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                object value = nameValues[i + 1];
                // A null value fails every is test and is bound with DbType.String.
                db.AddInParameter(cmd, (string)nameValues[i], value is int ? DbType.Int32 : value is long ? DbType.Int64 : value is DateTime ? DbType.DateTime : DbType.String, value);
            }
            return cmd;
        }

        /// <summary>
        /// Creates the database, runs the query and returns only the first result table, which has
        /// zero rows when nothing matches. The command is disposed when the method returns.
        /// </summary>
        private static DataTable Table(string sql, params object[] nameValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = Command(db, sql, nameValues))
            {
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }

        /// <summary>
        /// The returned count is how the callers tell whether a guarded INSERT or UPDATE took
        /// effect. A WHERE that matched nothing gives 0.
        /// </summary>
        private static int Execute(string sql, params object[] nameValues)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = Command(db, sql, nameValues))
            {
                return db.ExecuteNonQuery(cmd);
            }
        }

        /// <summary>
        /// 刮刮卡: 剩余次数和是否已分享(首次访问时给一次机会)
        /// </summary>
        public DataTable GetScratch(string openId)
        {
            // Seeds a row with one chance and IsShare 0 only on a first visit, so the SELECT below
            // finds a row even then. A returning user keeps the stored count and share flag.
            Execute(@"INSERT INTO telvalio.dbo.WeiXinActivityScratch(OpenID, ScratchCount, IsShare) SELECT @OpenID, 1, 0 FROM (SELECT 1 AS One) t
WHERE NOT EXISTS (SELECT 1 FROM telvalio.dbo.WeiXinActivityScratch s WHERE s.OpenID=@OpenID)", "@OpenID", openId);
            return Table("SELECT ScratchCount, IsShare FROM telvalio.dbo.WeiXinActivityScratch WHERE OpenID=@OpenID", "@OpenID", openId);
        }

        public int UseScratch(string openId)
        {
            // The ScratchCount>0 guard keeps the count from going below zero. With no chances
            // left, or with no row for the OpenID, nothing matches and 0 is returned. A return of
            // 1 means one chance was consumed.
            return Execute("UPDATE telvalio.dbo.WeiXinActivityScratch SET ScratchCount=ScratchCount-1 WHERE OpenID=@OpenID AND ScratchCount>0", "@OpenID", openId);
        }

        public int ShareScratch(string openId)
        {
            // IsShare=0 in the WHERE grants the extra chance only once. For example, count 0 and
            // not shared becomes count 1 and IsShare 1, and a second call matches nothing and
            // returns 0.
            return Execute("UPDATE telvalio.dbo.WeiXinActivityScratch SET IsShare=1, ScratchCount=ScratchCount+1 WHERE OpenID=@OpenID AND IsShare=0", "@OpenID", openId);
        }

        /// <summary>
        /// 某期还有库存的奖品
        /// </summary>
        public DataTable GetPrizes(int phase)
        {
            // Levels with Number 0 are left out, so only levels with remaining stock are listed.
            // Probability is returned to the caller and is not used in this class.
            return Table("SELECT Level, PrizeName, Number, Probability FROM telvalio.dbo.WeiXinActivityPrize WHERE Phase=@Phase AND Number>0 ORDER BY Level", "@Phase", phase);
        }

        /// <summary>
        /// 记录抽中的奖品并扣库存
        /// </summary>
        public long AddPrize(int phase, string openId, int level)
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            // One batch decrements the level's stock, inserts the win with Receive 0, and selects
            // SCOPE_IDENTITY() of that insert. ExecuteScalar yields that identity as a numeric
            // value, and Convert.ToInt64 turns it into the long prize id.
            using (DbCommand cmd = Command(db, @"UPDATE telvalio.dbo.WeiXinActivityPrize SET Number=Number-1 WHERE Phase=@Phase AND Level=@Level;
INSERT INTO telvalio.dbo.WeiXinActivityScratchPrize(Phase, OpenID, Level, ExtractTime, Receive) VALUES(@Phase, @OpenID, @Level, GETDATE(), 0); SELECT SCOPE_IDENTITY()",
                "@Phase", phase, "@OpenID", openId, "@Level", level))
            {
                return Convert.ToInt64(db.ExecuteScalar(cmd));
            }
        }

        public DataTable GetPrizeRecords(string openId, int phase)
        {
            // Newest wins first, by descending PrizeID.
            return Table(PrizeSelect + "WHERE p.OpenID=@OpenID AND p.Phase=@Phase ORDER BY p.PrizeID DESC", "@OpenID", openId, "@Phase", phase);
        }

        /// <summary>
        /// 最新获奖名单
        /// </summary>
        public DataTable GetPrizeUsers(int phase, int top)
        {
            // OFFSET 0 with FETCH NEXT @Top returns the latest top wins of the phase. SQL Server
            // rejects a FETCH count below 1, so top must be at least 1.
            return Table(PrizeSelect + "WHERE p.Phase=@Phase ORDER BY p.PrizeID DESC OFFSET 0 ROWS FETCH NEXT @Top ROWS ONLY", "@Phase", phase, "@Top", top);
        }

        public int ReceivePrize(long prizeId, string openId)
        {
            // Because the WHERE also matches OpenID, a prize id that belongs to another user
            // updates nothing and returns 0. Receive is not checked, so a repeat call by the owner
            // still returns 1.
            return Execute("UPDATE telvalio.dbo.WeiXinActivityScratchPrize SET Receive=1 WHERE PrizeID=@PrizeID AND OpenID=@OpenID", "@PrizeID", prizeId, "@OpenID", openId);
        }

        public int ReceivePrizeAll(string openId, int phase)
        {
            // Returns how many pending wins were marked, which is 0 when none were unreceived.
            return Execute("UPDATE telvalio.dbo.WeiXinActivityScratchPrize SET Receive=1 WHERE OpenID=@OpenID AND Phase=@Phase AND Receive=0", "@OpenID", openId, "@Phase", phase);
        }

        /// <summary>
        /// 发放到会员账户的奖品(优惠券/金币): 记下领取的会员
        /// </summary>
        public int GrantPrize(string userName, long prizeId)
        {
            // Filters by PrizeID alone and stores the member's userName in the Contact column.
            return Execute("UPDATE telvalio.dbo.WeiXinActivityScratchPrize SET Receive=1, Contact=@UserName WHERE PrizeID=@PrizeID", "@UserName", userName, "@PrizeID", prizeId);
        }

        /// <summary>
        /// 奖品记录所发的优惠券(WeiXinActivityPrize.MarketingCouponID), 没有为 0
        /// </summary>
        public int GetPrizeCouponId(long prizeId)
        {
            DataTable dt = Table("SELECT a.MarketingCouponID FROM telvalio.dbo.WeiXinActivityScratchPrize p JOIN telvalio.dbo.WeiXinActivityPrize a ON a.Phase=p.Phase AND a.Level=p.Level WHERE p.PrizeID=@PrizeID", "@PrizeID", prizeId);
            // Returns 0 both when no record has this PrizeID and when its prize definition has a
            // NULL MarketingCouponID. The || short-circuits, so Rows[0] is read only when a row
            // exists.
            return dt.Rows.Count == 0 || dt.Rows[0]["MarketingCouponID"] == DBNull.Value ? 0 : Convert.ToInt32(dt.Rows[0]["MarketingCouponID"]);
        }

        public int SaveDelivery(long prizeId, string contact, string mobile, string address)
        {
            // Sets the delivery fields and Receive=1 in one update, filtered by PrizeID alone.
            return Execute("UPDATE telvalio.dbo.WeiXinActivityScratchPrize SET Receive=1, Contact=@Contact, Mobile=@Mobile, Address=@Address WHERE PrizeID=@PrizeID",
                "@Contact", contact, "@Mobile", mobile, "@Address", address, "@PrizeID", prizeId);
        }

        /// <summary>
        /// 展会扫供应商二维码(供应商编号 CBSID), 同一供应商一人一次
        /// </summary>
        public int AddExpoScan(string openId, int cbsid, int activityId)
        {
            // Selecting from ChemBookSupplier means an unknown CBSID inserts nothing and returns
            // 0. A repeat scan of the same supplier by the same OpenID in the same activity also
            // returns 0.
            return Execute(@"INSERT INTO telvalio.dbo.WeiXinActivityExpoScan(ActivityID, OpenID, CBSID, InputTime) SELECT @ActivityID, @OpenID, s.CBSID, GETDATE() FROM chembook.dbo.ChemBookSupplier s
WHERE s.CBSID=@CBSID AND NOT EXISTS (SELECT 1 FROM telvalio.dbo.WeiXinActivityExpoScan e WHERE e.ActivityID=@ActivityID AND e.OpenID=@OpenID AND e.CBSID=@CBSID)",
                "@ActivityID", activityId, "@OpenID", openId, "@CBSID", cbsid);
        }

        public DataTable GetExpoScans(string openId, int activityId)
        {
            // The inner join leaves out scans whose supplier row does not exist, and names come
            // back in scan order.
            return Table(@"SELECT s.SupplierCName FROM telvalio.dbo.WeiXinActivityExpoScan e JOIN chembook.dbo.ChemBookSupplier s ON s.CBSID=e.CBSID
WHERE e.ActivityID=@ActivityID AND e.OpenID=@OpenID ORDER BY e.InputTime", "@ActivityID", activityId, "@OpenID", openId);
        }

        public DataTable GetCollectZanComments(int activityId, string openId)
        {
            // IsZan is 1 when the left join finds a like by the given OpenID on that comment,
            // otherwise 0. Comments are sorted most-liked first, then newest ID first.
            return Table(@"SELECT c.ID, c.OpenID, u.NickName, c.Content, c.ImgUrl, c.Zan, CASE WHEN z.OpenID IS NULL THEN 0 ELSE 1 END AS IsZan, c.InputTime
FROM telvalio.dbo.WeiXinActivityCollectZanComment c LEFT JOIN telvalio.dbo.WeiXinActivityCollectZan z ON z.CommentID=c.ID AND z.OpenID=@OpenID
LEFT JOIN chembook.dbo.WeiXinUserStore u ON u.CBOpenID=c.OpenID WHERE c.ActivityID=@ActivityID ORDER BY c.Zan DESC, c.ID DESC", "@ActivityID", activityId, "@OpenID", openId);
        }

        /// <summary>
        /// 点赞(一人一条评论一次); 返回新增条数
        /// </summary>
        public int AddZan(long commentId, string openId)
        {
            int n = Execute(@"INSERT INTO telvalio.dbo.WeiXinActivityCollectZan(CommentID, OpenID, InputTime) SELECT c.ID, @OpenID, GETDATE() FROM telvalio.dbo.WeiXinActivityCollectZanComment c
WHERE c.ID=@CommentID AND NOT EXISTS (SELECT 1 FROM telvalio.dbo.WeiXinActivityCollectZan z WHERE z.CommentID=@CommentID AND z.OpenID=@OpenID)", "@CommentID", commentId, "@OpenID", openId);
            // Zan is incremented only after the like row was actually inserted, so an unknown
            // comment id or a repeated like leaves the counter unchanged and returns 0.
            if (n > 0)
                Execute("UPDATE telvalio.dbo.WeiXinActivityCollectZanComment SET Zan=Zan+1 WHERE ID=@CommentID", "@CommentID", commentId);
            return n;
        }

        public DataTable GetCollectZanComment(long commentId)
        {
            return Table("SELECT ID, Zan FROM telvalio.dbo.WeiXinActivityCollectZanComment WHERE ID=@CommentID", "@CommentID", commentId);
        }

        public int AddCollectZanComment(int activityId, string openId, string content, string imgUrl)
        {
            // New comments start with Zan 0, and the method returns 1 when the row is inserted.
            return Execute("INSERT INTO telvalio.dbo.WeiXinActivityCollectZanComment(ActivityID, OpenID, Content, ImgUrl, Zan, InputTime) VALUES(@ActivityID, @OpenID, @Content, @ImgUrl, 0, GETDATE())",
                "@ActivityID", activityId, "@OpenID", openId, "@Content", content, "@ImgUrl", imgUrl);
        }

        /// <summary>
        /// 供应商优选: 某期的供应商, IsVotes = 该微信用户今日投给它的票数
        /// </summary>
        public DataTable GetSupplierOfSelection(string keyword, string activityNumber, string openId)
        {
            // @Today is DateTime.Today on the application server, so the day starts at that
            // machine's midnight. A null openId or keyword is replaced by an empty string. The
            // keyword is wrapped in % so it matches anywhere in SupplierName, and an empty keyword
            // matches every non-null name.
            return Table(@"SELECT s.ID, s.ActivityNumber, s.SupplierName, s.NumberOfVotes,
(SELECT COUNT(*) FROM telvalio.dbo.SupplierOfSelectionVote v WHERE v.SupplierOfSelectionID=s.ID AND v.OpenID=@OpenID AND v.VoteTime>=@Today) AS IsVotes
FROM telvalio.dbo.SupplierOfSelection s WHERE s.ActivityNumber=@ActivityNumber AND s.SupplierName LIKE @Keyword ORDER BY s.ID",
                "@OpenID", openId ?? "", "@Today", DateTime.Today, "@ActivityNumber", activityNumber, "@Keyword", "%" + (keyword ?? "") + "%");
        }

        /// <summary>
        /// 同一IP今日投给该供应商的票数
        /// </summary>
        public int CountIpVotes(long supplierId, string ip)
        {
            // COUNT(*) returns exactly one row even when nothing matches, so Rows[0]["N"] exists
            // and is 0 in that case. Today is measured from DateTime.Today on the application
            // server.
            return Convert.ToInt32(Table("SELECT COUNT(*) AS N FROM telvalio.dbo.SupplierOfSelectionVote WHERE SupplierOfSelectionID=@ID AND IP=@IP AND VoteTime>=@Today",
                "@ID", supplierId, "@IP", ip, "@Today", DateTime.Today).Rows[0]["N"]);
        }

        public int AddVote(long supplierId, string activityNumber, string ip, string userName, string openId)
        {
            // The INSERT selects the supplier by both ID and ActivityNumber, so an id from another
            // activity inserts nothing and NumberOfVotes stays unchanged. No daily limit is
            // applied here. CountIpVotes and the IsVotes column give the counts a caller can check
            // beforehand.
            int n = Execute(@"INSERT INTO telvalio.dbo.SupplierOfSelectionVote(SupplierOfSelectionID, IP, UserName, OpenID, VoteTime)
SELECT s.ID, @IP, @UserName, @OpenID, GETDATE() FROM telvalio.dbo.SupplierOfSelection s WHERE s.ID=@ID AND s.ActivityNumber=@ActivityNumber",
                "@IP", ip, "@UserName", userName, "@OpenID", openId, "@ID", supplierId, "@ActivityNumber", activityNumber);
            if (n > 0)
                Execute("UPDATE telvalio.dbo.SupplierOfSelection SET NumberOfVotes=NumberOfVotes+1 WHERE ID=@ID", "@ID", supplierId);
            return n;
        }

        public DataTable GetSelectionResultOfSupplier(string activityNumber)
        {
            // Results are listed in insertion order by ID.
            return Table("SELECT ID, ActivityNumber, SupplierName, UserName, OpenID, Invalid FROM telvalio.dbo.SelectionResultOfSupplier WHERE ActivityNumber=@ActivityNumber ORDER BY ID",
                "@ActivityNumber", activityNumber);
        }

        public int AddSelectionResultOfSupplier(string activityNumber, string supplierName, string userName, string openId, int invalid)
        {
            return Execute("INSERT INTO telvalio.dbo.SelectionResultOfSupplier(ActivityNumber, SupplierName, UserName, OpenID, Invalid) VALUES(@ActivityNumber, @SupplierName, @UserName, @OpenID, @Invalid)",
                "@ActivityNumber", activityNumber, "@SupplierName", supplierName, "@UserName", userName, "@OpenID", openId, "@Invalid", invalid);
        }

        public int UpdateSelectionResultOfSupplier(long id, int invalid)
        {
            // Returns 0 when no row has this ID.
            return Execute("UPDATE telvalio.dbo.SelectionResultOfSupplier SET Invalid=@Invalid WHERE ID=@ID", "@Invalid", invalid, "@ID", id);
        }
    }
}
