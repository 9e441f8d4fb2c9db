namespace Com.ZenmeTro.M.WebStore.App_Start.WeiXinApi
{
    /// <summary>
    /// 菜单按钮 (menu API JSON keys)
    /// </summary>
    public class CommonMenuModel
    {
        public string type { get; set; }

        public string name { get; set; }

        public string key { get; set; }

        public string url { get; set; }
    }
}
