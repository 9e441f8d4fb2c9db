namespace Com.ZenmeTro.Service.ViewModels
{
    public class MemberViewModel
    {
        public string UserName { get; set; }
    }
}
