/*
 * Reads the package unit lookup table.
 */
using System.Data;

namespace Com.ZenmeTro.Inquiry.Inquiry
{
    public interface IPackAgeUnitOfInquiryProductRepository
    {
        DataTable GetPackAgeUnits();
    }
}
