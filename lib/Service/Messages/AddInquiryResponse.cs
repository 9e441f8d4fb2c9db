/*
 * Result of adding an inquiry: the success flag is set on construction, with inquiry id, package
 * id and message filled in afterwards.
 */
namespace Com.ZenmeTro.Service.Messages
{
    /// <summary>
    /// 添加询价的结果
    /// </summary>
    public class AddInquiryResponse
    {
        public AddInquiryResponse(bool success)
        {
            this.Success = success;
        }

        public bool Success { get; set; }
        public long IdOfInquiry { get; set; }
        public string Msg { get; set; }
        public long PackageId { get; set; }
    }
}
