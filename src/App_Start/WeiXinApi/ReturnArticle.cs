/*
 * One article of a WeChat news reply: title, description, picture URL and link URL.
 */
namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 回复图文消息的文章
    /// </summary>
    public class ReturnArticle
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string PicUrl { get; set; }

        public string Url { get; set; }
    }
}
