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
            return GetChildren(0, "E");
        }

        /// <summary>
        /// 目录节点及其子节点（zh-cn 取中文目录 F，其余取英文目录 E）
        /// </summary>
        public ChemialCatalogViewModel GetChemicalCatalog(ChemicalCatalogIdRequestToService request, string language)
        {
            string type = language == "zh-cn" ? "F" : "E";
            return new ChemialCatalogViewModel { Id = request.Id, Type = type, Children = GetChildren(request.Id, type) };
        }

        private IList<ChemialCatalogViewModel> GetChildren(int parentId, string type)
        {
            return this._chemialCatalogRepository.GetChemicalCatalogs(parentId, type).Rows.Cast<DataRow>().Select(ToCatalog).ToList();
        }

        private static ChemialCatalogViewModel ToCatalog(DataRow r)
        {
            return new ChemialCatalogViewModel
            {
                Id = Convert.ToInt32(r["MCID"]),
                Name = r["MCName"].ToString(),
                Type = r["Type"].ToString(),
                CBNumber = r["Compare_TEXT"].ToString()
            };
        }
    }
}
