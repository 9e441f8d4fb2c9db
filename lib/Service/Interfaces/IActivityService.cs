/*
 * Declares WeiXin activity operations, nearly all keyed by a WeChat open id string and some also
 * by an activity id or phase number. They cover scene QR code handling, scratch and
 * wheel-of-fortune draws, prize listing and receipt, and supplier QR scanning. Comment likes and
 * supplier selection voting are also declared here. Several members report an extra result through
 * a ref parameter rather than the return value.
 */
using System;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IActivityService
    {

        int DealWeiXinActivitySceneRQCode(string sceneId, string openId);
        /// <summary>
        /// scratchCount is passed by ref, so the implementation can hand back a count alongside the
        /// bool.
        /// </summary>
        bool ValidScratch(string openId, ref int scratchCount);
        IList<WeiXinActivityScratchPrizeViewModel> GetScratchPrizeWeiXinUser(int phase, int top);
        /// <summary>
        /// The two GetMyPrize overloads differ in result: this one returns plain ints, while the
        /// phase overload returns prize view models.
        /// </summary>
        IList<int> GetMyPrize(string openId);
        IList<WeiXinActivityScratchPrizeViewModel> GetMyPrize(string openId, int phase);
        int StartScratchPrize(string openId);
        void ScratchShareSuccess(string openId);
        /// <summary>
        /// Each entry is a three-item tuple of int, int and string with no named fields, so callers
        /// read it through Item1, Item2 and Item3.
        /// </summary>
        IList<Tuple<int, int, string>> GetReceivePrize(string openId);
        /// <summary>
        /// ids arrives as one string, not a collection.
        /// </summary>
        void ReceivePrize(string ids, string openId);
        bool ScanExpoSupplierRQCode(string openId, string sc, int activityId);
        WeiXinActivityScratchPrizeViewModel ScanExpoSupplierRQCodeStartLottery(string openId, int activityId);
        IList<string> AlreadyScanSupplier(string openId, int activityId);
        IList<WeiXinActivityScratchPrizeViewModel> GetMyPrizeNoRecieve(string openId, int activityId);
        IList<WeiXinActivityScratchPrizeViewModel> GetWeiXinActivity5ServiceCardRewardRecieve(int activityId, string openId);
        void RecievePrizeAll(string openId, int activityId);
        IList<WeiXinActivityCollectZanCommentViewModel> GetWeiXinActivityCollectZanComments(int activityId, string openId);
        /// <summary>
        /// status is passed by ref next to the int return, giving callers two results from one
        /// call.
        /// </summary>
        int ZanWeiXinActivityCollectZanComments(long commentId, string openId, ref int status);
        void AddWeiXinActivityCollectZanComment(int activityId, string openId, string content, string imgUrl);
        /// <summary>
        /// Returns a concrete List&lt;T&gt;, while the other supplier-selection readers here return
        /// IList.
        /// </summary>
        List<SupplierOfSelectionViewModel> GetSupplierOfSelection_Third(string keyword, string activityNumber, string openid);
        bool WheelOfFortune_ThirdAlreadyToday(string openId);
        int VoteSupplierOfSelection_Third(string supplierId, string ip, string userName, string openId);
        WeiXinActivityScratchPrizeViewModel WheelOfFortune_ThirdStart(string openId);
        void WheelOfFortune_GrantCoupon(string userName, long prizeId);
        void WheelOfFortune_GrantCoin(string userName, long prizeId);
        void SaveRecievePrizeDeliveryInfo(long prizeId, string contact, string mobile, string address);
        IList<SupplierOfSelectionViewModel> GetSupplierOfSelection(string userName, string activityNumber, string openId);
        int VoteSupplierOfSelection(string supplierId, string ip, string userName, string openId);
        IList<SelectionResultOfSupplierViewModel> GetSelectionResultOfSupplier(string activityNumber);
        void SaveSelectionResultOfSupplierLucker(SelectionResultOfSupplierViewModel model);
    }
}
