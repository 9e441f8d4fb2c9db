using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalSpectrumService : IChemicalSpectrumService
    {
        private readonly IChemicalSpectrumModelRepository _chemicalSpectrumModelRepository;

        public ChemicalSpectrumService(IChemicalSpectrumModelRepository chemicalSpectrumModelRepository)
        {
            this._chemicalSpectrumModelRepository = chemicalSpectrumModelRepository;
        }
    }
}
