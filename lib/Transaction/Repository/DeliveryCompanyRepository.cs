using System.Data;
using Com.ZenmeTro.Infrastructure.Repositories;
using Com.ZenmeTro.Transaction;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class DeliveryCompanyRepository : IDeliveryCompanyRepository
    {
        public DataTable GetDeliveryCompanys()
        {
            return SqlQuery.Table("SELECT DeliveryCompanyID, Name FROM telvalio.dbo.DeliveryCompany ORDER BY DeliveryCompanyID");
        }
    }
}
