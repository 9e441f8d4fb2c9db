/*
 * Profile form fields: personal and company names in two languages, contact strings and an
 * address. It also holds int ids for nationality, province, city, business model, company type and
 * area of interest. The checkcode member is lowercase, unlike every other member.
 */
namespace Com.ZenmeTro.Service.ViewModels
{
    /// <summary>
    /// 个人资料 (资料页 JSON)
    /// </summary>
    public class PersonalInfoModel
    {
        public string UserName { get; set; }
        public string RealName { get; set; }
        public string CompanyName_CN { get; set; }
        public string CompanyName_EN { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public string Tel { get; set; }
        public string Address { get; set; }
        public int NationalityID { get; set; }
        public int ProvinceID { get; set; }
        public int CityID { get; set; }
        public int BusinessModelID { get; set; }
        public int CompanyTypeID { get; set; }
        public int AreaOfInterestID { get; set; }
        public string checkcode { get; set; }
    }
}
