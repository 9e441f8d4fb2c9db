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
    public class ChemicalService : IChemicalService
    {
        private readonly IChemicalRepository _chemicalRepository;

        public ChemicalService(IChemicalRepository chemicalRepository)
        {
            this._chemicalRepository = chemicalRepository;
        }

        public IList<ChemicalForNewViewModel> GetNewChemicals(string language, PagerSetting pager)
        {
            DataSet ds = this._chemicalRepository.GetNewChemicals(pager.Skip, pager.PageSize);
            pager.RecordCount = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => new ChemicalForNewViewModel
            {
                CBNumber = r["CBNumber"].ToString(),
                Name = (language == "zh-cn" ? r["ProdCName"] : r["ProdEName"]).ToString(),
                Cas = r["CAS"].ToString(),
                InputTime = Convert.ToDateTime(r["InputTime"]).ToString("yyyy-MM-dd")
            }).ToList();
        }

        public DataTable GetInquiryList()
        {
            return this._chemicalRepository.GetInquiryList();
        }

        public DataSet ImageProduct_Globa(int page, int pageSize)
        {
            return this._chemicalRepository.ImageProduct_Globa(new PagerSetting(page, pageSize).Skip, pageSize);
        }
    }
}
