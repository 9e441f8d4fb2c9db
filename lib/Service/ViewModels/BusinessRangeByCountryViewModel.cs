namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 供应商范围：供应商基本信息 = 国内，All = 全部，GW/CHINA = 国外
    /// </summary>
    public enum BusinessRangeByCountryViewModel
    {
        供应商基本信息,
        All,
        GW,
        CHINA
    }
}
