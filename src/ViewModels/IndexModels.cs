/*
 * View models bound from form posts and validated by data annotations whose messages come from the
 * Account resources. InquiryerViewModel carries an inquiry with contact details and target
 * companies; SignViewModel carries a sign-in user name and password.
 */
using System.ComponentModel.DataAnnotations;

namespace Com.ZenmeTro.M.WebStore.ViewModels
{
    public class InquiryerViewModel
    {
        [Required(ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "Required")]
        public string Name { get; set; }
        /// <summary>
        /// StringLength sets a maximum of 50 characters and no minimum.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "Required"), StringLength(50, ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "StringLength")]
        public string CompanyName { get; set; }
        [Required(ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "Required"), StringLength(50, ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "StringLength")]
        public string Tel { get; set; }
        [StringLength(50, ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "StringLength")]
        public string Fax { get; set; }
        [Required(ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "Required")]
        [RegularExpression(@"^[a-zA-Z0-9]+([-_.][a-zA-Z0-9]+)*@[a-zA-Z0-9]+([-_.][a-zA-Z0-9]+)*[\.][a-zA-Z]{2,}$", ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "InvalidEmail")]
        public string Email { get; set; }
        public string Demand { get; set; }
        public string ChemId { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Required only rejects a null array, so an empty array still passes validation.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "Required")]
        public string[] Companys { get; set; }
    }
    public class SignViewModel
    {
        [Required(ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "RequiredUserName")]
        public string UserName { get; set; }
        [Required(ErrorMessageResourceType = typeof(Resources.Account), ErrorMessageResourceName = "RequiredPassword")]
        [DataType(DataType.Password)]
        public string PassWord { get; set; }
    } 
}
