using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class MsdsService : IMsdsService
    {
        private readonly IMsdsRepository _msdsRepository;

        public MsdsService(IMsdsRepository msdsRepository)
        {
            this._msdsRepository = msdsRepository;
        }
    }
}
