/*
 * One supplier in a voting activity, keyed by ID and ActivityNumber. NumberOfVotes is the running
 * total, and the per-user IsVotes value is also an int.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商优选投票的供应商; IsVotes = 当前微信用户今日投给它的票数
    /// </summary>
    public class SupplierOfSelectionViewModel
    {
        public long ID { get; set; }
        public string ActivityNumber { get; set; }
        public string SupplierName { get; set; }
        public int NumberOfVotes { get; set; }
        public int IsVotes { get; set; }
    }
}
