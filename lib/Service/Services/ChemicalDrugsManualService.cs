using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalDrugsManualService : IChemicalDrugsManualService
    {
        private readonly IChemicalDrugsManualRepository _chemicalDrugsManualRepository;

        public ChemicalDrugsManualService(IChemicalDrugsManualRepository chemicalDrugsManualRepository)
        {
            this._chemicalDrugsManualRepository = chemicalDrugsManualRepository;
        }
    }
}
