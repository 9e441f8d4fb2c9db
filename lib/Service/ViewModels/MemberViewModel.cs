/*
 * Three strings for a member: user name, personal name and email.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    public class MemberViewModel
    {
        public string UserName { get; set; }
        public string NameOfPerson { get; set; }
        public string Email { get; set; }
    }
}
