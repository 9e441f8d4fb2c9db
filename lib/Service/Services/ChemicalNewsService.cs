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
    public class ChemicalNewsService : IChemicalNewsService
    {
        private readonly IChemicalNewsRepository _chemicalNewsRepository;

        public ChemicalNewsService(IChemicalNewsRepository chemicalNewsRepository)
        {
            this._chemicalNewsRepository = chemicalNewsRepository;
        }
    


        /// <summary>
        /// 相关资讯，日期拆成年月日列
        /// </summary>
        public DataTable InitNewAContent(string cbnumber)
        {
            DataTable table = this._chemicalNewsRepository.GetChemicalNews(cbnumber);
            table.Columns.Add("inputTimeYear");
            table.Columns.Add("inputTimeMonth");
            table.Columns.Add("inputTimeDay");
            foreach (DataRow row in table.Rows)
            {
                DateTime time = Convert.ToDateTime(row["InputTime"]);
                row["inputTimeYear"] = time.Year.ToString();
                row["inputTimeMonth"] = time.ToString("MMM", System.Globalization.CultureInfo.InvariantCulture);
                row["inputTimeDay"] = time.Day.ToString();
            }
            return table;
        }

        public string GetXBCPID(string newId)
        {
            DataTable table = this._chemicalNewsRepository.GetXBCPID(newId);
            return table.Rows.Count == 0 ? "" : table.Rows[0]["XBCPID"].ToString();
        }

        public IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalIdRequestToService request, string language)
        {
            return this._chemicalNewsRepository.GetChemicalNews(request.Id).Rows.Cast<DataRow>().Select(r => new ChemicalNewsViewModel
            {
                Id = r["NEWID"].ToString(),
                Title = r["Title"].ToString(),
                WebUrl = r["WebUrl"].ToString(),
                InputTime = Convert.ToDateTime(r["InputTime"]).ToString("yyyy-MM-dd")
            }).ToList();
        }

        /// <summary>
        /// 该产品是否为某系列的主产品
        /// </summary>
        public DataSet ProductIsMainProduct(string cbnumber)
        {
            return this._chemicalNewsRepository.ProductIsMainProduct(cbnumber);
        }
}
}
