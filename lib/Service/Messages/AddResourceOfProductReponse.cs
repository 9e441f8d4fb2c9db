/*
 * Result of adding products; RepeatResources is a settable sequence that stays null until
 * assigned, whatever RepeatAdd holds.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Messages
{
    /// <summary>
    /// 增加产品的结果：RepeatAdd 时 RepeatResources 为已添加过的产品
    /// </summary>
    public class AddResourceOfProductReponse
    {
        public bool RepeatAdd { get; set; }
        public IEnumerable<AddResourceOfProductViewModel> RepeatResources { get; set; }
    }
}
