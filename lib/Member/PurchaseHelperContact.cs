/*
 * Plain holder for contact details tied to an Owner. The four-argument constructor fills company,
 * contact, mobile and owner, leaving QQ and Email null until set. The empty constructor leaves
 * every property null.
 */
namespace Com.ZenmeTro.Member
{
    /// <summary>
    /// 采购帮联系人
    /// </summary>
    public class PurchaseHelperContact
    {
        public PurchaseHelperContact()
        {
        }

        public PurchaseHelperContact(string companyName, string contact, string mobile, string owner)
        {
            this.CompanyName = companyName;
            this.Contact = contact;
            this.Mobile = mobile;
            this.Owner = owner;
        }

        public string CompanyName { get; set; }
        public string Contact { get; set; }
        public string Mobile { get; set; }
        public string QQ { get; set; }
        public string Email { get; set; }
        public string Owner { get; set; }
    }
}
