/*
 * A requested amount with its unit; it has the same shape as InquiryItemViewModel but is a
 * separate type.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询单需求量
    /// </summary>
    public class ItemOfInquiryContractViewModel
    {
        public float Number { get; set; }
        public PackAgeUnitOfInquiryProductViewModel Unit { get; set; }
    }
}
