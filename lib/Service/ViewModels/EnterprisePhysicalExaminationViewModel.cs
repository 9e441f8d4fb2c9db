/*
 * Check result with text capital and licence state, an int Score, and a CheckTime that reads
 * DateTime.MinValue if never set.
 */
using System;

namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 企业体检
    /// </summary>
    public class EnterprisePhysicalExaminationViewModel
    {
        public string RegisteredCapital { get; set; }
        public string LicenseState { get; set; }
        public int Score { get; set; }
        public DateTime CheckTime { get; set; }
    }
}
