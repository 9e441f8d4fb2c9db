using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalNewsService : IChemicalNewsService
    {
        private readonly IChemicalNewsRepository _chemicalNewsRepository;

        public ChemicalNewsService(IChemicalNewsRepository chemicalNewsRepository)
        {
            this._chemicalNewsRepository = chemicalNewsRepository;
        }
    }
}
