/*
 * Plain integer id and name pair with no behavior.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class CasIndexViewModel
    {
        public int Id { get; set; }

        public string Name { get; set; }
    }
}
