/*
 * Carries a product name, CAS number and owner set through the constructor. The constructor leaves
 * CbNumber null.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 代销用户增加的产品
    /// </summary>
    public class AddResourceOfProductViewModel
    {
        public AddResourceOfProductViewModel(string productName, string cas, string owner)
        {
            this.ProductName = productName;
            this.Cas = cas;
            this.Owner = owner;
        }

        public string ProductName { get; set; }
        public string Cas { get; set; }
        public string Owner { get; set; }
        public string CbNumber { get; set; }
    }
}
