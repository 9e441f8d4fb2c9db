/*
 * Serves chemical news both as view-model lists and as raw DataTables or DataSets passed straight
 * through from the news repository. Paged English listings use a fixed page size of 10 and pass
 * the literal "Index" alongside the caller's value. Local work is limited to a few steps: pulling
 * the first image URL out of HTML with a regex, splitting publication dates into year, month and
 * day columns, and mapping rows through one shared converter.
 */
using System.Text.RegularExpressions;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;
using System;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalNewsService : IChemicalNewsService
    {
        private readonly IChemicalNewsRepository _chemicalNewsRepository;

        public ChemicalNewsService(IChemicalNewsRepository chemicalNewsRepository)
        {
            this._chemicalNewsRepository = chemicalNewsRepository;
        }

        public IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalIdRequestToService request, string language)
        {
            return ToViewModels(this._chemicalNewsRepository.GetChemicalNews(request.Id));
        }

        public ChemicalNewsViewModel GetChemicalNews(ChemicalNewsIdRequestToService request, string language)
        {
            IList<ChemicalNewsViewModel> list = ToViewModels(this._chemicalNewsRepository.GetChemicalNewsById(request.Id));
            // Null when no news row matches the id; only the first row is used.
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 英文资讯列表，IndexValue为分类关键字，Index为全部；一页10条
        /// </summary>
        public DataTable GetNews_EN(string indexValue, int page)
        {
            // Pages start at 1: page 3 skips (3 - 1) * 10 = 20 rows and takes 10. A page of 0 or
            // less produces a negative skip.
            return this._chemicalNewsRepository.GetNews_EN(indexValue, "Index", (page - 1) * 10, 10);
        }

        /// <summary>
        /// 正文中的第一张图片
        /// </summary>
        public DataTable GetImageUrl(string mainTxt)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("ImgUrl");
            // A null body is treated as empty. The pattern finds the first img tag whose src is
            // wrapped in single or double quotes and captures the URL; an unquoted src does not
            // match.
            Match match = Regex.Match(mainTxt ?? string.Empty, "<img[^>]+src=[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase);
            if (match.Success)
            {
                // The table always has the ImgUrl column and holds one row on a match and none
                // otherwise, so callers test the row count.
                dt.Rows.Add(match.Groups[1].Value);
            }
            return dt;
        }

        public DataTable NewsCategory()
        {
            return this._chemicalNewsRepository.NewsCategory();
        }

        public DataTable GetNews_PageCount(string indexValue)
        {
            // Uses the same page size of 10 as GetNews_EN, so the page count matches the listing.
            return this._chemicalNewsRepository.GetNews_PageCount(indexValue, "Index", 10);
        }

        /// <summary>
        /// 英文资讯详情，IndexValue为地址Article/{IndexValue}.htm中的名称
        /// </summary>
        public DataTable GetNewsInfo_EN(string indexValue)
        {
            // The name is turned into the stored path form, so "abc" is looked up as
            // "Article/abc.htm".
            return this._chemicalNewsRepository.GetNewsInfo_EN("Article/" + indexValue + ".htm");
        }

        public DataTable GetNewInfo(string title)
        {
            return this._chemicalNewsRepository.GetNewInfo(title);
        }

        public DataTable GetProInfo(string cbnumber)
        {
            return this._chemicalNewsRepository.GetProInfo(cbnumber);
        }

        public DataTable GetProductNewsInfo(string categoryId, int id)
        {
            return this._chemicalNewsRepository.GetProductNewsInfo(categoryId, id);
        }

        public DataTable GetPrevOrNext_News(int id)
        {
            return this._chemicalNewsRepository.GetPrevOrNext_News(id);
        }

        public DataTable GetNewQusInfoEn(string cbnumber, int id)
        {
            return this._chemicalNewsRepository.GetNewQusInfoEn(cbnumber, id);
        }

        /// <summary>
        /// Tables[0]供应商产品，Tables[1]产品价格
        /// </summary>
        public DataSet GetImageProduct(string cbnumber)
        {
            return this._chemicalNewsRepository.GetImageProduct(cbnumber);
        }

        public DataSet GetProductNameAndStructureByCBNumber(string cbnumber)
        {
            return this._chemicalNewsRepository.GetProductNameAndStructureByCBNumber(cbnumber);
        }

        public DataSet ProductIsMainProduct(string cbnumber)
        {
            return this._chemicalNewsRepository.ProductIsMainProduct(cbnumber);
        }

        public DataSet GetTelvaLioProductCASDetail(string cbnumber, string type)
        {
            return this._chemicalNewsRepository.GetTelvaLioProductCASDetail(cbnumber);
        }

        /// <summary>
        /// NEWID is converted directly and must be present and non-null; the other fields are read
        /// by column name through the Utils helper.
        /// </summary>
        private static IList<ChemicalNewsViewModel> ToViewModels(DataTable dt)
        {
            IList<ChemicalNewsViewModel> list = new List<ChemicalNewsViewModel>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new ChemicalNewsViewModel
                {
                    Id = System.Convert.ToInt32(row["NEWID"]),
                    ChemicalId = Utils.Utils.GetString(row, "CBNumber"),
                    Title = Utils.Utils.GetString(row, "Title"),
                    Source = Utils.Utils.GetString(row, "Source"),
                    Content = Utils.Utils.GetString(row, "Content"),
                    WebUrl = Utils.Utils.GetString(row, "WebUrl"),
                    InputTime = Utils.Utils.GetString(row, "InputTime")
                });
            }
            return list;
        }

        public IList<ChemicalNewsViewModel> GetChemicalNews(ChemicalCatalogIdRequestToService request, string language)
        {
            // Catalog news fills only Id, Title and WebUrl; the other fields keep their defaults.
            return this._chemicalNewsRepository.GetCatalogNews(request.Id).Rows.Cast<DataRow>()
                .Select(r => new ChemicalNewsViewModel { Id = System.Convert.ToInt32(r["NEWID"]), Title = r["Title"].ToString(), WebUrl = r["WebUrl"].ToString() }).ToList();
        }

        /// <summary>
        /// 相关资讯，日期拆成年月日列
        /// </summary>
        public DataTable InitNewAContent(string cbnumber)
        {
            DataTable table = this._chemicalNewsRepository.GetChemicalNews(cbnumber);
            // The three text columns are added to the repository's own table, and that same table
            // is returned with the values filled in.
            table.Columns.Add("inputTimeYear");
            table.Columns.Add("inputTimeMonth");
            table.Columns.Add("inputTimeDay");
            foreach (DataRow row in table.Rows)
            {
                // Every row needs a convertible InputTime; a DBNull value makes Convert.ToDateTime
                // throw.
                DateTime time = Convert.ToDateTime(row["InputTime"]);
                row["inputTimeYear"] = time.Year.ToString();
                // The invariant culture keeps the abbreviated month name in English whatever the
                // server locale, so a March date gives "Mar".
                row["inputTimeMonth"] = time.ToString("MMM", System.Globalization.CultureInfo.InvariantCulture);
                row["inputTimeDay"] = time.Day.ToString();
            }
            return table;
        }

        public string GetXBCPID(string newId)
        {
            DataTable table = this._chemicalNewsRepository.GetXBCPID(newId);
            // An empty string when the news id has no row.
            return table.Rows.Count == 0 ? "" : table.Rows[0]["XBCPID"].ToString();
        }
    }
}
