/*
 * Contract for reading the list of delivery companies as a DataTable.
 */
using System.Data;

namespace Com.ZenmeTro.Transaction
{
    public interface IDeliveryCompanyRepository
    {
        DataTable GetDeliveryCompanys();
    }
}
