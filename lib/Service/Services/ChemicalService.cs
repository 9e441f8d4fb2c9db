using System.Collections.Generic;
using System.Data;
using System;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalService : IChemicalService
    {
        private readonly IChemicalRepository _chemicalRepository;

        public ChemicalService(IChemicalRepository chemicalRepository)
        {
            this._chemicalRepository = chemicalRepository;
        }

        public IList<ChemicalForNewViewModel> GetNewChemicals(string language, PagerSetting pager)
        {
            throw new NotImplementedException();
        }

        public DataTable GetInquiryList()
        {
            throw new NotImplementedException();
        }

        public DataSet ImageProduct_Globa(int page, int pageSize)
        {
            throw new NotImplementedException();
        }

        public bool VerifyIP(string ip)
        {
            return this._chemicalRepository.VerifyIP(ip);
        }

        public IEnumerable<ChemicalPrecisionKeyWordViewModel> GetPrecisionChemicalForSearch(string keyWord)
        {
            IList<ChemicalPrecisionKeyWordViewModel> list = new List<ChemicalPrecisionKeyWordViewModel>();
            foreach (DataRow row in this._chemicalRepository.GetPrecisionChemicalForSearch(keyWord).Rows)
            {
                list.Add(new ChemicalPrecisionKeyWordViewModel { ChemicalId = row["ChemicalId"].ToString() });
            }
            return list;
        }

        public TotalChemicalViewModel TotalChemicalResources(string cbnumber)
        {
            DataRow row = this._chemicalRepository.TotalChemicalResources(cbnumber).Rows[0];
            TotalChemicalViewModel model = new TotalChemicalViewModel
            {
                GNSPCount = Convert.ToInt32(row["GNSPCount"]),
                GWSPCount = Convert.ToInt32(row["GWSPCount"]),
                MSDSCount = Convert.ToInt32(row["MSDSCount"]),
                ReagentMallCount = Convert.ToInt32(row["ReagentMallCount"]),
                IsInDangerCatalog = Convert.ToInt32(row["IsInDangerCatalog"]) > 0
            };
            model.globalCount = model.GNSPCount + model.GWSPCount;
            return model;
        }
    }
}
