/*
 * Declares per-user address operations. The reads, SetDefault and Remove take the record id
 * together with userName. Change and Add take only a view model and get no separate userName
 * argument.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IGoodsRecipientAddressService
    {
        IList<GoodsRecipientAddressViewModel> GetAll(string userName);
        GoodsRecipientAddressViewModel Get(long id, string userName);
        void SetDefault(long id, string userName);
        void Remove(long id, string userName);
        void Change(GoodsRecipientAddressViewModel info);
        void Add(GoodsRecipientAddressViewModel info);
    }
}
