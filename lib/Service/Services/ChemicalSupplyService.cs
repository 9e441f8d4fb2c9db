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
            DataSet ds = this._chemicalSupplyRepository.GetChemicalsForSupply(language, pager.Skip, pager.PageSize);
            pager.RecordCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(ToSupply).ToList();
        }

        private static ChemicalSupplyViewModel ToSupply(DataRow r)
        {
            return new ChemicalSupplyViewModel
            {
                Id = Convert.ToInt32(r["Id"]),
                CBNumber = r["CBNumber"].ToString(),
                ProductName = r["ProductName"].ToString(),
                Cas = r["Cas"].ToString(),
                CBSID = Convert.ToInt32(r["CBSID"]),
                SupplierName = r["SupplierName"].ToString(),
                InputTime = Convert.ToDateTime(r["InputTime"]).ToString("yyyy-MM-dd")
            };
        }
    }
}
