/*
 * One activity comment: the author's OpenID, nickname and image URL, the text, an int Zan count,
 * the IsZan flag, and its InputTime.
 */
using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 集卡赞评论; IsZan = 当前微信用户已点赞
    /// </summary>
    public class WeiXinActivityCollectZanCommentViewModel
    {
        public long ID { get; set; }
        public string OpenID { get; set; }
        public string NickName { get; set; }
        public string Content { get; set; }
        public string ImgUrl { get; set; }
        public int Zan { get; set; }
        public bool IsZan { get; set; }
        public DateTime InputTime { get; set; }
    }
}
