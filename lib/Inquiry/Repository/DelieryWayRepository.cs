using System.Data;
using Com.ZenmeTro.Infrastructure.Repositories;
using Com.ZenmeTro.Inquiry.Inquiry;

namespace Com.ZenmeTro.Inquiry.Repository
{
    public class DelieryWayRepository : IDelieryWayRepository
    {
        private const string InquiryColumns = "SELECT i.InquiryListID, i.InquiryUserName, i.Name, i.Cas, i.ProductName, i.Number, u.Name AS UnitName, i.PortDescribe, i.Remark, i.Status AS InquiryStatus, i.InputTime";

        public DataTable GetDelieryWays()
        {
            return SqlQuery.Table("SELECT DelieryWayOfInquiryID, Name FROM telvalio.dbo.DelieryWayOfInquiry ORDER BY Sort");
        }

        /// <summary>
        /// 海外询价中分给某供应商的那份（Ification）
        /// </summary>
        public DataTable InquirysListByInquiryListIDEn(long inquiryListId, string ification)
        {
            return SqlQuery.Table(InquiryColumns + ", s.Ification, s.Status FROM telvalio.dbo.InquiryList i JOIN telvalio.dbo.InquiryListSuppliers s ON s.InquiryListID = i.InquiryListID LEFT JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID = i.Unit WHERE i.InquiryListID = @Id AND s.Ification = @Ification",
                "@Id", inquiryListId, "@Ification", ification ?? "");
        }

        public DataTable InquirysListByInquiryListIDGlobal(long inquiryListId)
        {
            return SqlQuery.Table(InquiryColumns + " FROM telvalio.dbo.InquiryList i LEFT JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID = i.Unit WHERE i.InquiryListID = @Id", "@Id", inquiryListId);
        }
    }
}
