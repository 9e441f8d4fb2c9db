namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 客户已领取的卡券
    /// </summary>
    public class MarketingCouponForCustomerViewModel : MarketingCouponViewModel
    {
    }
}
