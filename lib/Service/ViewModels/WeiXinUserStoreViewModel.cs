/*
 * Wraps a single openid string whose name stays lowercase.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 关注公众号的供应商
    /// </summary>
    public class WeiXinUserStoreViewModel
    {
        public string openid { get; set; }
    }
}
