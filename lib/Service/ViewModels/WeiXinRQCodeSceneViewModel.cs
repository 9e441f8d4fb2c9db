namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 公众号带参数二维码场景
    /// </summary>
    public class WeiXinRQCodeSceneViewModel
    {
        public string SceneID { get; set; }

        /// <summary>
        /// 1 绑定关系 2 注册为采购用户 3 抽奖 4 验证码 5 验证码+分享参数
        /// </summary>
        public int Type { get; set; }

        public string UserName { get; set; }

        /// <summary>
        /// 场景附带的询单id(逗号分隔)
        /// </summary>
        public string SceneReplyMsg { get; set; }
    }
}
