using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class MsdsService : IMsdsService
    {
        private readonly IMsdsRepository _msdsRepository;

        public MsdsService(IMsdsRepository msdsRepository)
        {
            this._msdsRepository = msdsRepository;
        }
    


        /// <summary>
        /// MSDS 标题（zh-cn 取中文 MSDS，其余取英文）
        /// </summary>
        public IList<MsdsTitleViewModel> GetMsdsTitles(ChemicalIdRequestToService request, string language)
        {
            return this._msdsRepository.GetMsdsTitles(request.Id, language == "zh-cn" ? "CN" : "EN").Rows.Cast<DataRow>()
                .Select(r => new MsdsTitleViewModel { CBNumber = r["CBNumber"].ToString(), Title = r["Title"].ToString(), Url = r["URL"].ToString() }).ToList();
        }

        public IList<GHSViewModel> GetGHS(ChemicalIdRequestToService request, string language, string ip)
        {
            return this._msdsRepository.GetGHS(request.Id).Rows.Cast<DataRow>()
                .Select(r => new GHSViewModel { Symbol = r["Symbol"] == DBNull.Value ? null : r["Symbol"].ToString(), SignalWord = r["SignalWord"].ToString() }).ToList();
        }

        public IList<GHSPHCodeViewModel> GetGHSPHCode(ChemicalIdRequestToService request, string language, string ip, string codeType)
        {
            return this._msdsRepository.GetGHSPHCode(request.Id, codeType).Rows.Cast<DataRow>()
                .Select(r => new GHSPHCodeViewModel { Code = r["Code"].ToString(), Statement = r["Statement"].ToString() }).ToList();
        }

        public IList<MsdsTitleViewModel> GetMsdsTitlesUS(ChemicalIdRequestToService request, string language)
        {
            return GetMsdsTitles(request, "en-us");
        }
}
}
