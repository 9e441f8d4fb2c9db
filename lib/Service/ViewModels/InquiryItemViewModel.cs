/*
 * One requested quantity: a float amount paired with a package unit object.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询价需求量
    /// </summary>
    public class InquiryItemViewModel
    {
        public float Number { get; set; }
        public PackAgeUnitOfInquiryProductViewModel Unit { get; set; }
    }
}
