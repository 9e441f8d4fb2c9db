/*
 * Bank account record with a parameterless constructor and a four-argument one.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 收款账户
    /// </summary>
    public class CollectionsAccountViewModel
    {
        /// <summary>
        /// Leaves every property at its default: Id 0, Default false, strings null.
        /// </summary>
        public CollectionsAccountViewModel()
        {
        }

        /// <summary>
        /// Fills only the bank fields and the owner. Id stays 0 and Default stays false until set.
        /// </summary>
        public CollectionsAccountViewModel(string bankName, string registrationName, string bankAccountNo, string owner)
        {
            this.BankName = bankName;
            this.RegistrationName = registrationName;
            this.BankAccountNo = bankAccountNo;
            this.Owner = owner;
        }

        public int Id { get; set; }
        public string BankName { get; set; }
        public string RegistrationName { get; set; }
        public string BankAccountNo { get; set; }
        public bool Default { get; set; }
        public string Owner { get; set; }
    }
}
