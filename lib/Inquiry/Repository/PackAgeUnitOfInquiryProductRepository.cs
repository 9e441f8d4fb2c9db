using System.Data;
using System.Data.Common;
using Com.ZenmeTro.Infrastructure.Configurations;
using Com.ZenmeTro.Inquiry.Inquiry;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Com.ZenmeTro.Inquiry.Repository
{
    public class PackAgeUnitOfInquiryProductRepository : IPackAgeUnitOfInquiryProductRepository
    {
        public DataTable GetPackAgeUnits()
        {
            Database db = DatabaseFactory.CreateDatabase(ConfigurationDatabase.DefaultDatabase);
            using (DbCommand cmd = db.GetSqlStringCommand("SELECT PackAgeUnitOfInquiryProductID, Name FROM telvalio.dbo.PackAgeUnitOfInquiryProduct ORDER BY Sort"))
            {
                return db.ExecuteDataSet(cmd).Tables[0];
            }
        }
    }
}
