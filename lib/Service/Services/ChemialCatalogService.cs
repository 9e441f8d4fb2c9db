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
    


        /// <summary>
        /// 从根到含该化学品的目录节点的路径
        /// </summary>
        private IList<ChemialCatalogViewModel> GetPathFromProduct(string cbnumber, string type)
        {
            List<ChemialCatalogViewModel> path = new List<ChemialCatalogViewModel>();
            DataTable table = this._chemialCatalogRepository.GetChemicalCatalogsOfProduct(cbnumber, type);
            while (table.Rows.Count > 0 && path.Count < 20)
            {
                path.Insert(0, ToCatalog(table.Rows[0]));
                table = this._chemialCatalogRepository.GetChemicalCatalogNode(Convert.ToInt32(table.Rows[0]["ParentMCID"]));
            }
            return path;
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromENProduct(string cbnumber)
        {
            return GetPathFromProduct(cbnumber, "E");
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromJPProduct(string cbnumber)
        {
            return GetPathFromProduct(cbnumber, "E");
        }

        /// <summary>
        /// 含该化学品的目录节点（zh-cn 中文目录，其余英文目录）
        /// </summary>
        public IList<ChemialCatalogViewModel> GetChemicalCatalog(ChemicalIdRequestToService request, string language)
        {
            return this._chemialCatalogRepository.GetChemicalCatalogsOfProduct(request.Id, language == "zh-cn" ? "F" : "E").Rows.Cast<DataRow>().Select(ToCatalog).ToList();
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootAndChildEN()
        {
            throw new NotImplementedException();
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootJP()
        {
            throw new NotImplementedException();
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogRootAndChildJP()
        {
            throw new NotImplementedException();
        }

        public ChemialCatalogViewModel GetChemicalCatalogNodeEN(int id)
        {
            throw new NotImplementedException();
        }

        public ChemialCatalogViewModel GetChemicalCatalogNodeJP(int id)
        {
            throw new NotImplementedException();
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromENCatalog(int id)
        {
            throw new NotImplementedException();
        }

        public IList<ChemialCatalogViewModel> GetChemicalCatalogPathFromJPCatalog(int id)
        {
            throw new NotImplementedException();
        }

        public IList<ChemicalViewModel> GetChemicalsFromENCatalog(int id, PagerSetting pager)
        {
            throw new NotImplementedException();
        }

        public IList<ChemicalViewModel> GetChemicalsFromJPCatalog(int id, PagerSetting pager)
        {
            throw new NotImplementedException();
        }
}
}
