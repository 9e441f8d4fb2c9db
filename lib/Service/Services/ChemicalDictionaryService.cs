using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalDictionaryService : IChemicalDictionaryService
    {
        private readonly IChemicalDictionaryModelRepository _chemicalDictionaryModelRepository;

        public ChemicalDictionaryService(IChemicalDictionaryModelRepository chemicalDictionaryModelRepository)
        {
            this._chemicalDictionaryModelRepository = chemicalDictionaryModelRepository;
        }
    }
}
