using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalSupplyService : IChemicalSupplyService
    {
        private readonly IChemicalSupplyRepository _chemicalSupplyRepository;

        public ChemicalSupplyService(IChemicalSupplyRepository chemicalSupplyRepository)
        {
            this._chemicalSupplyRepository = chemicalSupplyRepository;
        }

        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(string language, PagerSetting pager)
        {
            throw new NotImplementedException();
        }

        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalSupplierRequestToService request, string language)
        {
            return ToSupplys(this._chemicalSupplyRepository.GetSupplierProducts(request.ChemicalId, request.SupplierId));
        }

        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalCatalogIdRequestToService request, string language)
        {
            return ToSupplys(this._chemicalSupplyRepository.GetCatalogSupplierProducts(request.Id));
        }

        private static IList<ChemicalSupplyViewModel> ToSupplys(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => new ChemicalSupplyViewModel
            {
                Id = Convert.ToInt32(r["ProductID"]),
                CBNumber = r["CBNumber"].ToString(),
                Cas = r["CAS"].ToString(),
                ProductName = r["ProdEName"].ToString(),
                Purity = r["Purity"].ToString()
            }).ToList();
        }
    }
}
