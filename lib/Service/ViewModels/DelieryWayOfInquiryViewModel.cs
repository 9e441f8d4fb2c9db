/*
 * Id and name pair. The empty constructor leaves Id 0 and Name null, while the other sets both.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 询单交货方式
    /// </summary>
    public class DelieryWayOfInquiryViewModel
    {
        public DelieryWayOfInquiryViewModel()
        {
        }

        public DelieryWayOfInquiryViewModel(int id, string name)
        {
            this.Id = id;
            this.Name = name;
        }

        public int Id { get; set; }
        public string Name { get; set; }
    }
}
