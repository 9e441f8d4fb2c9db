/*
 * A package unit as a long id and a name. The two-argument constructor sets both; the empty one
 * leaves Id at 0 and Name null.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询价包装单位
    /// </summary>
    public class PackAgeUnitOfInquiryProductViewModel
    {
        public PackAgeUnitOfInquiryProductViewModel()
        {
        }

        public PackAgeUnitOfInquiryProductViewModel(long id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public long Id { get; set; }
        public string Name { get; set; }
    }
}
