namespace Com.ZenmeTro.Utils
{
    /// <summary>
    /// 页面访问日志
    /// </summary>
    public class LogInfo
    {
        public string Module { get; set; }
        public string LogType { get; set; }
        public string TwoModule { get; set; }
        public string PageUrl { get; set; }
        public string CBNumber { get; set; }
        public string IP { get; set; }
        public string UserName { get; set; }
        public string LoginUserName { get; set; }
        public string KeyValue1 { get; set; }
        public string KeyValue2 { get; set; }
        public string ThreeModule { get; set; }
        public string FourModule { get; set; }
        public string KeyValue3 { get; set; }
        public string InputTime { get; set; }
    }
}
