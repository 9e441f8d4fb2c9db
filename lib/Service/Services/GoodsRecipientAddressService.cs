using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class GoodsRecipientAddressService : IGoodsRecipientAddressService
    {
        private readonly IGoodsRecipientAddressRepository _goodsRecipientAddressRepository;

        public GoodsRecipientAddressService(IGoodsRecipientAddressRepository goodsRecipientAddressRepository)
        {
            this._goodsRecipientAddressRepository = goodsRecipientAddressRepository;
        }
    }
}
