using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalNewsService : IChemicalNewsService
    {
        private readonly IChemicalNewsRepository _chemicalNewsRepository;

        public ChemicalNewsService(IChemicalNewsRepository chemicalNewsRepository)
        {
            this._chemicalNewsRepository = chemicalNewsRepository;
        }

        public IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalCatalogIdRequestToService request, string language)
        {
            return this._chemicalNewsRepository.GetCatalogNews(request.Id).Rows.Cast<DataRow>()
                .Select(r => new ChemicalNewsViewModel { Id = r["NEWID"].ToString(), Title = r["Title"].ToString(), WebUrl = r["WebUrl"].ToString() }).ToList();
        }
    }
}
