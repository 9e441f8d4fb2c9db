using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemialCatalogService : IChemialCatalogService
    {
        private readonly IChemialCatalogRepository _chemialCatalogRepository;

        public ChemialCatalogService(IChemialCatalogRepository chemialCatalogRepository)
        {
            this._chemialCatalogRepository = chemialCatalogRepository;
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootEN()
        {
            throw new NotImplementedException();
        }

        public ChemialCatalogViewModel GetChemicalCatalog(ChemicalCatalogIdRequestToService request, string language)
        {
            throw new NotImplementedException();
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogCN(ChemicalIdRequestToService request, string language)
        {
            return this._chemialCatalogRepository.GetChemicalCatalogCN(request.Id).Rows.Cast<DataRow>().Select(r => new ChemialCatalogViewModel
            {
                Id = Convert.ToInt32(r["MCID"]),
                Name = r["MCName"].ToString()
            }).ToList();
        }
    }
}
