using System.Collections.Generic;
using System.Data;
using System;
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

        /// <summary>
        /// 化学品所在的分类节点（中文F，其余E）
        /// </summary>
        public DataTable GetChemicalCatalog(ChemicalIdRequestToService request, string language)
        {
            return this._chemialCatalogRepository.GetChemicalCatalogByCBNumber(request.Id, language == "zh-cn" ? "F" : "E");
        }
    }
}
