/*
 * Reads delivery ways and an inquiry's row, either for one supplier's share or unfiltered.
 */
using System.Data;

namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IDelieryWayRepository
    {
        DataTable GetDelieryWays();
        DataTable InquirysListByInquiryListIDEn(long inquiryListId, string ification);
        DataTable InquirysListByInquiryListIDGlobal(long inquiryListId);
    }
}
