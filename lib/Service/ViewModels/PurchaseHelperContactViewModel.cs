namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 采购帮联系人信息
    /// </summary>
    public class PurchaseHelperContactViewModel
    {
        public string CompanyName { get; set; }
        public string Contact { get; set; }
        public string Mobile { get; set; }
        public string QQ { get; set; }
        public string Email { get; set; }
        public string Owner { get; set; }
    }
}
