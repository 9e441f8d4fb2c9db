/*
 * Integer id and name pair with no behavior.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 物流公司
    /// </summary>
    public class DeliveryCompanyViewModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
