/*
 * Recipient address record whose Id of -1 marks an address not yet saved; both constructors set
 * that value.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 收货地址
    /// </summary>
    public class GoodsRecipientAddressViewModel
    {
        public GoodsRecipientAddressViewModel()
        {
            this.Id = -1;
        }

        public GoodsRecipientAddressViewModel(string recipient, string mobile, string owner)
            : this()
        {
            // These fields are set after this() has already made Id -1, and the area ids stay 0
            // until assigned.
            this.Recipient = recipient;
            this.Mobile = mobile;
            this.Owner = owner;
        }

        /// <summary>-1 为新地址</summary>
        public long Id { get; set; }
        public string Recipient { get; set; }
        public string Mobile { get; set; }
        /// <summary>
        /// The three ids are independent of the Area text below, and nothing here keeps them
        /// matched. Default and Current are likewise independent flags.
        /// </summary>
        public int ProvinceID { get; set; }
        public int CityID { get; set; }
        public int CountyID { get; set; }
        /// <summary>省市区名称</summary>
        public string Area { get; set; }
        public string Address { get; set; }
        public string ZipCode { get; set; }
        public bool Default { get; set; }
        /// <summary>本次下单所用地址</summary>
        public bool Current { get; set; }
        public string Owner { get; set; }
    }
}
