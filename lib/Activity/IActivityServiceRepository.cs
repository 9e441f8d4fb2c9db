/*
 * Declares the data access for promotional activities, mostly keyed by a user's OpenID: scene QR
 * scans, scratch-card chances and prizes, expo supplier scans, liked comments, and
 * supplier-selection votes and results. Read methods return raw DataTable rows. Most write methods
 * return the number of rows affected, so 0 means nothing changed. ActivityServiceRepository
 * implements it against SQL Server tables.
 */
using System.Data;

namespace Com.ZenmeTro.Activity
{
    public interface IActivityServiceRepository
    {

        int SaveActivitySceneRQCode(string sceneId, string openId);
        DataTable GetScratch(string openId);
        int UseScratch(string openId);
        int ShareScratch(string openId);
        DataTable GetPrizes(int phase);
        /// <summary>
        /// Returns the new prize record's id as a long, the same value that ReceivePrize,
        /// GrantPrize, GetPrizeCouponId and SaveDelivery take as prizeId.
        /// </summary>
        long AddPrize(int phase, string openId, int level);
        DataTable GetPrizeRecords(string openId, int phase);
        DataTable GetPrizeUsers(int phase, int top);
        int ReceivePrize(long prizeId, string openId);
        int ReceivePrizeAll(string openId, int phase);
        int GrantPrize(string userName, long prizeId);
        int GetPrizeCouponId(long prizeId);
        int SaveDelivery(long prizeId, string contact, string mobile, string address);
        int AddExpoScan(string openId, int cbsid, int activityId);
        DataTable GetExpoScans(string openId, int activityId);
        DataTable GetCollectZanComments(int activityId, string openId);
        int AddZan(long commentId, string openId);
        DataTable GetCollectZanComment(long commentId);
        int AddCollectZanComment(int activityId, string openId, string content, string imgUrl);
        DataTable GetSupplierOfSelection(string keyword, string activityNumber, string openId);
        int CountIpVotes(long supplierId, string ip);
        int AddVote(long supplierId, string activityNumber, string ip, string userName, string openId);
        DataTable GetSelectionResultOfSupplier(string activityNumber);
        int AddSelectionResultOfSupplier(string activityNumber, string supplierName, string userName, string openId, int invalid);
        int UpdateSelectionResultOfSupplier(long id, int invalid);
    }
}
