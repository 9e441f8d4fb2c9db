/*
 * One drawn winner entry with activity number, supplier, user name and OpenID strings. Invalid is
 * an int, not a bool.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商优选投票的抽奖结果(中奖者); Invalid = 1 已取消关注,作废
    /// </summary>
    public class SelectionResultOfSupplierViewModel
    {
        public long ID { get; set; }
        public string ActivityNumber { get; set; }
        public string SupplierName { get; set; }
        public string UserName { get; set; }
        public string OpenID { get; set; }
        public int Invalid { get; set; }
    }
}
