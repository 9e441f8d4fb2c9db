using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IGoodsRecipientAddressService
    {
        IList<GoodsRecipientAddressViewModel> GetAll(string userName);
        GoodsRecipientAddressViewModel Get(long id);
        void SetDefault(long id, string userName);
        void Remove(long id);
        void Change(GoodsRecipientAddressViewModel info);
        void Add(GoodsRecipientAddressViewModel info);
    }
}
