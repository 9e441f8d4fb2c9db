/*
 * One drawn prize: prize id and Phase, the winner's OpenID and nickname, prize Level and name,
 * extraction time, a Receive flag, and contact, mobile and address strings.
 */
using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 活动抽中的奖品(刮刮卡/幸运转盘/展会抽奖), Phase = 活动编号
    /// </summary>
    public class WeiXinActivityScratchPrizeViewModel
    {
        public long PrizeID { get; set; }
        public int Phase { get; set; }
        public string OpenID { get; set; }
        public string NickName { get; set; }
        public int Level { get; set; }
        public string PrizeName { get; set; }
        public DateTime ExtractTime { get; set; }
        public bool Receive { get; set; }
        public string Contact { get; set; }
        public string Mobile { get; set; }
        public string Address { get; set; }
    }
}
