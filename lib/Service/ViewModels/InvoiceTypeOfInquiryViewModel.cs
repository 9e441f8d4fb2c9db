/*
 * An invoice-type option with an id, a name and a sort key. The three-argument constructor sets
 * all three, while the empty one leaves them at 0, null and 0.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询单发票类型
    /// </summary>
    public class InvoiceTypeOfInquiryViewModel
    {
        public InvoiceTypeOfInquiryViewModel()
        {
        }

        public InvoiceTypeOfInquiryViewModel(int id, string name, int sort)
        {
            this.Id = id;
            this.Name = name;
            this.Sort = sort;
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public int Sort { get; set; }
    }
}
