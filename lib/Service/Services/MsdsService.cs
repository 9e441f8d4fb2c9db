/*
 * Reads chemical safety data (GHS symbols and statements, MSDS lists, MSDS bodies and titles) from
 * a repository that returns DataTables and DataSets, and copies their columns into view models.
 * Language codes are folded to the two codes the MSDS data holds, by MsdsLanguage or an equivalent
 * inline test. The paged list writes its total count back into the caller's pager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class MsdsService : IMsdsService
    {
        private readonly IMsdsRepository _msdsRepository;

        public MsdsService(IMsdsRepository msdsRepository)
        {
            this._msdsRepository = msdsRepository;
        }

        public IList<GHSViewModel> GetGHS(ChemicalIdRequestToService request, string language, string ip)
        {
            IList<GHSViewModel> list = new List<GHSViewModel>();
            // Row order from the repository is kept; an empty table yields an empty list, never
            // null.
            foreach (DataRow row in this._msdsRepository.GetGHS(request.Id).Rows)
            {
                list.Add(new GHSViewModel { Symbol = Utils.Utils.GetString(row, "Symbol"), SignalWord = Utils.Utils.GetString(row, "SignalWord") });
            }
            return list;
        }

        /// <summary>
        /// type为HCode（危险说明）或PCode（防范说明）
        /// </summary>
        public IList<GHSPHCodeViewModel> GetGHSPHCode(ChemicalIdRequestToService request, string language, string ip, string type)
        {
            IList<GHSPHCodeViewModel> list = new List<GHSPHCodeViewModel>();
            foreach (DataRow row in this._msdsRepository.GetGHSPHCode(request.Id, type).Rows)
            {
                list.Add(new GHSPHCodeViewModel { Code = Utils.Utils.GetString(row, "Code"), Statement = Utils.Utils.GetString(row, "Statement") });
            }
            return list;
        }

        public IList<ChemicalForMsdsViewModel> GetChemicalsForMsds(string language, PagerSetting pager)
        {
            // The DataSet holds the page of rows in table 0 and the total count in table 1, row 0,
            // column 0; the count is stored straight into pager.Total so the caller's pager
            // carries it back.
            DataSet ds = this._msdsRepository.GetChemicalsForMsds(MsdsLanguage(language), pager.Skip, pager.PageSize);
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>()
                .Select(r => new ChemicalForMsdsViewModel { Id = r["CBNumber"].ToString(), Name = r["Name"].ToString(), Cas = r["CAS"].ToString() }).ToList();
        }

        public MsdsViewModel GetMsds(ChemicalIdRequestToService request, string language)
        {
            DataTable dt = this._msdsRepository.GetMsds(request.Id, MsdsLanguage(language));
            // Only the first row is used; no match returns null.
            if (dt.Rows.Count == 0) return null;
            DataRow r = dt.Rows[0];
            return new MsdsViewModel { Id = r["CBNumber"].ToString(), Name = r["Name"].ToString(), Cas = r["CAS"].ToString(), Title = r["Title"].ToString(), Content = r["Content"].ToString() };
        }

        /// <summary>
        /// MSDS只有中文(CN)和英文(EN)两种
        /// </summary>
        private static string MsdsLanguage(string language)
        {
            // The comparison is exact and case-sensitive: "zh-cn" gives "CN", while "zh-CN",
            // "en-us" or null all give "EN".
            return language == "zh-cn" ? "CN" : "EN";
        }

        /// <summary>
        /// MSDS 标题（zh-cn 取中文 MSDS，其余取英文）
        /// </summary>
        public IList<MsdsTitleViewModel> GetMsdsTitles(ChemicalIdRequestToService request, string language)
        {
            return this._msdsRepository.GetMsdsTitles(request.Id, language == "zh-cn" ? "CN" : "EN").Rows.Cast<DataRow>()
                .Select(r => new MsdsTitleViewModel { CBNumber = r["CBNumber"].ToString(), Title = r["Title"].ToString(), Url = r["URL"].ToString() }).ToList();
        }

        public IList<MsdsTitleViewModel> GetMsdsTitlesUS(ChemicalIdRequestToService request, string language)
        {
            // Passes "en-us" so the titles always come from the English MSDS, whatever language
            // the caller sent.
            return GetMsdsTitles(request, "en-us");
        }
    }
}
