/*
 * Runs WeChat activity features over two repositories: scratch cards and wheel-of-fortune draws,
 * expo supplier scans, like-collecting comments, and supplier-selection voting. Every draw goes
 * through Draw, with a phase value handed to the repository: scratch uses 1, the wheel 2, and expo
 * lotteries their activity id. Prize records are read back through GetMyPrize and mapped by
 * ToPrizes, so the receive, filter and today checks all work on that one list. Voting funnels
 * through Vote with a fixed activity number per entry point, and the shared static Random is
 * locked around each use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Activity;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ActivityService : IActivityService
    {
        /// <summary>
        /// Source of prizes, scratch chances, scans, comments, likes and votes.
        /// </summary>
        private readonly IActivityServiceRepository _activityServiceRepository;
        /// <summary>
        /// Used only to hand a coupon prize to a member.
        /// </summary>
        private readonly IMarketingCouponRepository _marketingCouponRepository;
        /// <summary>
        /// Shared by all instances; System.Random is not thread-safe, so Draw locks on it.
        /// </summary>
        private static readonly Random random = new Random();

        public ActivityService(IActivityServiceRepository activityServiceRepository, IMarketingCouponRepository marketingCouponRepository)
        {
            this._activityServiceRepository = activityServiceRepository;
            this._marketingCouponRepository = marketingCouponRepository;
        }

        /// <summary>
        /// 抽奖场景二维码绑定关系
        /// </summary>
        public int DealWeiXinActivitySceneRQCode(string sceneId, string openId)
        {
            return this._activityServiceRepository.SaveActivitySceneRQCode(sceneId, openId);
        }

        /// <summary>
        /// Maps each row to a prize view model; Receive is true only when the column equals 1, and
        /// every listed column must be present.
        /// </summary>
        private static List<WeiXinActivityScratchPrizeViewModel> ToPrizes(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => new WeiXinActivityScratchPrizeViewModel
            {
                PrizeID = Convert.ToInt64(r["PrizeID"]),
                Phase = Convert.ToInt32(r["Phase"]),
                OpenID = r["OpenID"].ToString(),
                NickName = r["NickName"].ToString(),
                Level = Convert.ToInt32(r["Level"]),
                PrizeName = r["PrizeName"].ToString(),
                ExtractTime = Convert.ToDateTime(r["ExtractTime"]),
                Receive = Convert.ToInt32(r["Receive"]) == 1,
                Contact = r["Contact"].ToString(),
                Mobile = r["Mobile"].ToString(),
                Address = r["Address"].ToString()
            }).ToList();
        }

        /// <summary>
        /// 按概率(百分比)从有库存的奖品中抽一个, 未抽中返回 null
        /// </summary>
        private WeiXinActivityScratchPrizeViewModel Draw(int phase, string openId)
        {
            int r;
            // r is drawn from 0 to 99, one slot per percent.
            lock (random) r = random.Next(100);
            // Rows are walked in the order GetPrizes returns them, subtracting each probability.
            // With probabilities 5 and 20, r=3 gives -2 and wins the first prize; r=10 goes 5,
            // then -15 and wins the second; r=30 ends at 5 and returns null. Whatever the
            // probabilities leave short of 100 is the chance of no prize.
            foreach (DataRow row in this._activityServiceRepository.GetPrizes(phase).Rows)
            {
                r -= Convert.ToInt32(row["Probability"]);
                if (r < 0)
                {
                    // The winning row's level is recorded and the new record's id returned.
                    long prizeId = this._activityServiceRepository.AddPrize(phase, openId, Convert.ToInt32(row["Level"]));
                    // The view model is re-read from this phase's records, so null comes back if
                    // the new record is not among them.
                    return GetMyPrize(openId, phase).FirstOrDefault(o => o.PrizeID == prizeId);
                }
            }
            return null;
        }

        public bool ValidScratch(string openId, ref int scratchCount)
        {
            // Takes the first row without a count check, so GetScratch must return a row for this
            // openId.
            DataRow row = this._activityServiceRepository.GetScratch(openId).Rows[0];
            scratchCount = Convert.ToInt32(row["ScratchCount"]);
            // The remaining count goes out through scratchCount; the result is true only when
            // IsShare is 1.
            return Convert.ToInt32(row["IsShare"]) == 1;
        }

        public IList<WeiXinActivityScratchPrizeViewModel> GetScratchPrizeWeiXinUser(int phase, int top)
        {
            return ToPrizes(this._activityServiceRepository.GetPrizeUsers(phase, top));
        }

        public IList<int> GetMyPrize(string openId)
        {
            // Only phase 1 records, and only their levels.
            return GetMyPrize(openId, 1).Select(o => o.Level).ToList();
        }

        public IList<WeiXinActivityScratchPrizeViewModel> GetMyPrize(string openId, int phase)
        {
            return ToPrizes(this._activityServiceRepository.GetPrizeRecords(openId, phase));
        }

        /// <summary>
        /// 刮一次: -1 没有机会了, 0 未中奖, 否则奖品等级
        /// </summary>
        public int StartScratchPrize(string openId)
        {
            // A null or empty openId returns -1 without touching the repository; so does a 0
            // result from UseScratch.
            if (string.IsNullOrEmpty(openId) || this._activityServiceRepository.UseScratch(openId) == 0)
                return -1;
            var prize = Draw(1, openId);
            // Draw returns null for no prize, which becomes 0; otherwise the prize level.
            return prize == null ? 0 : prize.Level;
        }

        public void ScratchShareSuccess(string openId)
        {
            this._activityServiceRepository.GetScratch(openId);
            this._activityServiceRepository.ShareScratch(openId);
        }

        /// <summary>
        /// 领取记录: (奖品记录ID, 是否已领取 1/0, 奖品名称)
        /// </summary>
        public IList<Tuple<int, int, string>> GetReceivePrize(string openId)
        {
            // The long prize id is cast to int, and Receive becomes 1 or 0.
            return GetMyPrize(openId, 1).Select(o => new Tuple<int, int, string>((int)o.PrizeID, o.Receive ? 1 : 0, o.PrizeName)).ToList();
        }

        public void ReceivePrize(string ids, string openId)
        {
            // A null string gives no ids; empty and non-numeric pieces are skipped, so "1,,x,3"
            // receives prizes 1 and 3.
            foreach (var id in (ids ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                long prizeId;
                if (long.TryParse(id, out prizeId))
                    this._activityServiceRepository.ReceivePrize(prizeId, openId);
            }
        }

        public bool ScanExpoSupplierRQCode(string openId, string sc, int activityId)
        {
            int cbsid;
            // A non-numeric sc returns false without recording a scan; otherwise the result is
            // true when the repository reports a positive count.
            return int.TryParse(sc, out cbsid) && this._activityServiceRepository.AddExpoScan(openId, cbsid, activityId) > 0;
        }

        public WeiXinActivityScratchPrizeViewModel ScanExpoSupplierRQCodeStartLottery(string openId, int activityId)
        {
            // The activity id serves as the draw phase.
            return Draw(activityId, openId);
        }

        public IList<string> AlreadyScanSupplier(string openId, int activityId)
        {
            // Only the supplier names of the scans are returned.
            return this._activityServiceRepository.GetExpoScans(openId, activityId).Rows.Cast<DataRow>().Select(r => r["SupplierCName"].ToString()).ToList();
        }

        public IList<WeiXinActivityScratchPrizeViewModel> GetMyPrizeNoRecieve(string openId, int activityId)
        {
            // Keeps records whose Receive is false.
            return GetMyPrize(openId, activityId).Where(o => !o.Receive).ToList();
        }

        /// <summary>
        /// 已领取的福卡
        /// </summary>
        public IList<WeiXinActivityScratchPrizeViewModel> GetWeiXinActivity5ServiceCardRewardRecieve(int activityId, string openId)
        {
            // Keeps records whose Receive is true.
            return GetMyPrize(openId, activityId).Where(o => o.Receive).ToList();
        }

        public void RecievePrizeAll(string openId, int activityId)
        {
            this._activityServiceRepository.ReceivePrizeAll(openId, activityId);
        }

        public IList<WeiXinActivityCollectZanCommentViewModel> GetWeiXinActivityCollectZanComments(int activityId, string openId)
        {
            return this._activityServiceRepository.GetCollectZanComments(activityId, openId).Rows.Cast<DataRow>().Select(r => new WeiXinActivityCollectZanCommentViewModel
            {
                ID = Convert.ToInt64(r["ID"]),
                OpenID = r["OpenID"].ToString(),
                NickName = r["NickName"].ToString(),
                Content = r["Content"].ToString(),
                ImgUrl = r["ImgUrl"].ToString(),
                Zan = Convert.ToInt32(r["Zan"]),
                IsZan = Convert.ToInt32(r["IsZan"]) == 1,
                InputTime = Convert.ToDateTime(r["InputTime"])
            }).ToList();
        }

        /// <summary>
        /// 点赞: status 1 点赞成功, 2 已赞过, 0 评论不存在; 返回评论的赞数
        /// </summary>
        public int ZanWeiXinActivityCollectZanComments(long commentId, string openId, ref int status)
        {
            // The like is attempted before the comment is read, so the returned count already
            // includes it.
            int added = this._activityServiceRepository.AddZan(commentId, openId);
            DataTable dt = this._activityServiceRepository.GetCollectZanComment(commentId);
            // A positive insert gives 1; otherwise 2 if the comment exists, or 0 if it does not.
            status = added > 0 ? 1 : dt.Rows.Count > 0 ? 2 : 0;
            // Returns 0 when the comment is missing.
            return dt.Rows.Count > 0 ? Convert.ToInt32(dt.Rows[0]["Zan"]) : 0;
        }

        public void AddWeiXinActivityCollectZanComment(int activityId, string openId, string content, string imgUrl)
        {
            this._activityServiceRepository.AddCollectZanComment(activityId, openId, content, imgUrl);
        }

        private static List<SupplierOfSelectionViewModel> ToSuppliers(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => new SupplierOfSelectionViewModel
            {
                ID = Convert.ToInt64(r["ID"]),
                ActivityNumber = r["ActivityNumber"].ToString(),
                SupplierName = r["SupplierName"].ToString(),
                NumberOfVotes = Convert.ToInt32(r["NumberOfVotes"]),
                IsVotes = Convert.ToInt32(r["IsVotes"])
            }).ToList();
        }

        public List<SupplierOfSelectionViewModel> GetSupplierOfSelection_Third(string keyword, string activityNumber, string openid)
        {
            return ToSuppliers(this._activityServiceRepository.GetSupplierOfSelection(keyword, activityNumber, openid));
        }

        public bool WheelOfFortune_ThirdAlreadyToday(string openId)
        {
            // Checks phase 2 records against today's local date; Draw writes a record only on a
            // win.
            return GetMyPrize(openId, 2).Any(o => o.ExtractTime.Date == DateTime.Today);
        }

        /// <summary>
        /// 投票: 1 成功, 2 同一IP今日给该供应商投票过多(刷票), 0 失败
        /// </summary>
        private int Vote(string activityNumber, string supplierId, string ip, string userName, string openId)
        {
            long id;
            // A supplier id that is not a number gives 0 with no repository call.
            if (!long.TryParse(supplierId, out id))
                return 0;
            // The count of votes from this IP for the supplier is checked first: 49 still allows a
            // vote, 50 returns 2.
            if (this._activityServiceRepository.CountIpVotes(id, ip) >= 50)
                return 2;
            // A positive insert result gives 1, otherwise 0.
            return this._activityServiceRepository.AddVote(id, activityNumber, ip, userName, openId) > 0 ? 1 : 0;
        }

        public int VoteSupplierOfSelection_Third(string supplierId, string ip, string userName, string openId)
        {
            // Passes its own fixed activity number to Vote.
            return Vote("201801", supplierId, ip, userName, openId);
        }

        public WeiXinActivityScratchPrizeViewModel WheelOfFortune_ThirdStart(string openId)
        {
            // The wheel draws from phase 2.
            return Draw(2, openId);
        }

        /// <summary>
        /// 优惠券奖品: 把奖品所指的优惠券加到会员的优惠券里, 并记下领取的会员
        /// </summary>
        public void WheelOfFortune_GrantCoupon(string userName, long prizeId)
        {
            // A coupon id of 0 or less adds no coupon, but the prize is still marked as granted
            // below.
            int couponId = this._activityServiceRepository.GetPrizeCouponId(prizeId);
            if (couponId > 0)
                this._marketingCouponRepository.AddReceiveCoupon(couponId, userName);
            this._activityServiceRepository.GrantPrize(userName, prizeId);
        }

        public void WheelOfFortune_GrantCoin(string userName, long prizeId)
        {
            // Only marks the prize as granted to the member.
            this._activityServiceRepository.GrantPrize(userName, prizeId);
        }

        public void SaveRecievePrizeDeliveryInfo(long prizeId, string contact, string mobile, string address)
        {
            this._activityServiceRepository.SaveDelivery(prizeId, contact, mobile, address);
        }

        public IList<SupplierOfSelectionViewModel> GetSupplierOfSelection(string userName, string activityNumber, string openId)
        {
            // Passes an empty keyword, so no keyword filter is applied here.
            return ToSuppliers(this._activityServiceRepository.GetSupplierOfSelection("", activityNumber, openId));
        }

        public int VoteSupplierOfSelection(string supplierId, string ip, string userName, string openId)
        {
            // Same vote rules as VoteSupplierOfSelection_Third, under a different fixed activity
            // number.
            return Vote("201701", supplierId, ip, userName, openId);
        }

        public IList<SelectionResultOfSupplierViewModel> GetSelectionResultOfSupplier(string activityNumber)
        {
            return this._activityServiceRepository.GetSelectionResultOfSupplier(activityNumber).Rows.Cast<DataRow>().Select(r => new SelectionResultOfSupplierViewModel
            {
                ID = Convert.ToInt64(r["ID"]),
                ActivityNumber = r["ActivityNumber"].ToString(),
                SupplierName = r["SupplierName"].ToString(),
                UserName = r["UserName"].ToString(),
                OpenID = r["OpenID"].ToString(),
                Invalid = Convert.ToInt32(r["Invalid"])
            }).ToList();
        }

        /// <summary>
        /// 保存中奖者(新增), 或更新其作废状态
        /// </summary>
        public void SaveSelectionResultOfSupplierLucker(SelectionResultOfSupplierViewModel model)
        {
            // A positive ID updates only the Invalid flag of that row; an ID of 0 or less inserts
            // a new winner with all fields.
            if (model.ID > 0)
                this._activityServiceRepository.UpdateSelectionResultOfSupplier(model.ID, model.Invalid);
            else
                this._activityServiceRepository.AddSelectionResultOfSupplier(model.ActivityNumber, model.SupplierName, model.UserName, model.OpenID, model.Invalid);
        }
    }
}
