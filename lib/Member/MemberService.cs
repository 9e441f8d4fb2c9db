using System.Data;
using Com.ZenmeTro.Infrastructure.Repositories;

namespace Com.ZenmeTro.Member
{
    /// <summary>
    /// 供应商战报：询价任务、报价与采购单的统计
    /// </summary>
    public static class MemberService
    {
        private const string ReportSql = "SELECT u.user_name AS UserName, u.RealName, u.CompanyName_CN AS CompanyName, u.Mobile, "
            + "(SELECT COUNT(*) FROM telvalio.dbo.TaskOfInquiry t WHERE t.Owner = u.user_name) AS TaskCount, "
            + "(SELECT COUNT(*) FROM telvalio.dbo.TaskOfInquiry t WHERE t.Owner = u.user_name AND t.TaskStatus = 1) AS QuotedCount, "
            + "(SELECT COUNT(*) FROM telvalio.dbo.InquiryListSuppliers s WHERE s.SupplierUserName = u.user_name) AS GlobalInquiryCount, "
            + "(SELECT COUNT(*) FROM telvalio.dbo.InquiryListSuppliers s WHERE s.SupplierUserName = u.user_name AND s.Status = 1) AS GlobalQuotedCount, "
            + "(SELECT COUNT(*) FROM telvalio.dbo.PurchaseOrderItem p WHERE p.Owner = u.user_name) AS OrderCount, "
            + "(SELECT COALESCE(SUM(p.Price * p.Qty), 0) FROM telvalio.dbo.PurchaseOrderItem p WHERE p.Owner = u.user_name) AS OrderAmount "
            + "FROM telvalio.dbo.TelvaLioUser u ";

        public static DataTable GetSupplierReportByUserName(string userName)
        {
            return SqlQuery.Table(ReportSql + "WHERE u.user_name = @UserName", "@UserName", userName);
        }

        /// <summary>
        /// 某销售（ChinaBuyOfOperator.Operator）负责的供应商
        /// </summary>
        public static DataTable GetSupplierReportBySaleName(string saleName)
        {
            return SqlQuery.Table(ReportSql + "WHERE u.user_name IN (SELECT o.UserName FROM telvalio.dbo.ChinaBuyOfOperator o WHERE o.Operator = @Operator) ORDER BY u.user_name", "@Operator", saleName);
        }

        public static DataTable GetSupplierReportUserByCompany(string companyName)
        {
            return SqlQuery.Table(ReportSql + "WHERE u.CompanyName_CN LIKE CONCAT('%', @CompanyName, '%') OR u.CompanyName_EN LIKE CONCAT('%', @CompanyName, '%') ORDER BY u.user_name", "@CompanyName", companyName);
        }
    }
}
