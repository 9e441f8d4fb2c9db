/*
 * Four optional string filters (company name, person name, user name and QQ); unset filters stay
 * null.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商搜索条件
    /// </summary>
    public class PurchaseHelperMemberSearchConditationViewModel
    {
        public string CompanyName { get; set; }
        public string PersonName { get; set; }
        public string UserName { get; set; }
        public string QQ { get; set; }
    }
}
