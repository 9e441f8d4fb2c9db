/*
 * Declares recipient-address storage scoped by owner: listing, fetching one, adding with a default
 * flag and a long id returned, editing, choosing the default and removing.
 */
using System.Data;

namespace Com.ZenmeTro.Member.Member
{
    public interface IGoodsRecipientAddressRepository
    {
        DataTable GetAll(string owner);
        DataTable Get(long id, string owner);
        long Add(string owner, string recipient, string mobile, int provinceId, int cityId, int countyId, string address, string zipCode, bool isDefault);
        int Change(long id, string owner, string recipient, string mobile, int provinceId, int cityId, int countyId, string address, string zipCode);
        int SetDefault(long id, string owner);
        int Remove(long id, string owner);
    }
}
