/*
 * Turns supplier rows from ISupplierModelRepository into view models for the web layer. Each
 * public method makes one repository call, passing a scope string from Scope and a Chinese flag
 * from IsChinese where the query takes them. It then maps the returned DataTable or DataSet
 * columns by name, so a renamed column throws at run time instead of failing at compile time. The
 * paged GetSuppliers also writes the total row count back into the caller's PagerSetting. News and
 * activity lists share ToCms and differ only in the type code passed to the repository.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.EnterPrise.BasicInformation;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;
using System;
using Com.ZenmeTro.Infrastructure.Utility;

namespace Com.ZenmeTro.Service.Services
{
    public class SupplierService : ISupplierService
    {
        private readonly ISupplierModelRepository _supplierModelRepository;

        public SupplierService(ISupplierModelRepository supplierModelRepository)
        {
            this._supplierModelRepository = supplierModelRepository;
        }

        public string GetSupplierUrlForPriceReagent(string id)
        {
            return this._supplierModelRepository.GetSupplierUrlForPriceReagent(id);
        }

        public IList<SupplierViewModel> GetSuppliers(ChemicalIdAndProviceIdRequestToService request, string language)
        {
            return GetSuppliersFrom(request, language);
        }

        /// <summary>
        /// 供应商行 → 视图模型, 中文取 SupplierCName/SCNationality
        /// </summary>
        internal static SupplierViewModel ToSupplier(DataRow row, string language)
        {
            // This is an exact, case-sensitive match, so "zh-CN" selects the English columns here,
            // while IsChinese would accept it.
            bool zh = language == "zh-cn";
            // The (int) cast unboxes, so the CBSID column must hold a 32-bit int. Any other
            // numeric type throws InvalidCastException, unlike the Convert.ToInt32 used in the
            // other mappers.
            return new SupplierViewModel
            {
                Id = (int)row["CBSID"],
                Name = row[zh ? "SupplierCName" : "SupplierEName"].ToString(),
                Nationality = row[zh ? "SCNationality" : "SNationality"].ToString(),
                Tel = row["Tel"].ToString(),
                Email = row["Email"].ToString(),
                Url = row["URL"].ToString()
            };
        }

        /// <summary>
        /// 供应商范围：国内 GN，国外 GW（CHINA 为国外供应商的中文页），全部 ALL
        /// </summary>
        private static string Scope(BusinessRangeByCountryViewModel range)
        {
            switch (range)
            {
                case BusinessRangeByCountryViewModel.供应商基本信息:
                    return "GN";
                case BusinessRangeByCountryViewModel.GW:
                case BusinessRangeByCountryViewModel.CHINA:
                    return "GW";
                // All, and any other value such as an undeclared integer cast to the enum, maps to
                // ALL.
                default:
                    return "ALL";
            }
        }

        private static bool IsChinese(string language)
        {
            // OrdinalIgnoreCase, so "zh-CN" and "ZH-CN" both count as Chinese. A null language
            // gives false.
            return string.Equals(language, "zh-cn", StringComparison.OrdinalIgnoreCase);
        }

        public IList<DistributionAreaForSupplierViewModel> GetDistributionAreaForSupplier(ChemicalIdRequestToService request, BusinessRangeByCountryViewModel range, string language)
        {
            // The table has one row per area with ProvId, Name and SupplierCount columns. Both
            // numeric columns go through Convert.ToInt32, so a database null in either one throws.
            DataTable dt = this._supplierModelRepository.GetDistributionAreaForSupplier(request.Id, Scope(range), IsChinese(language));
            return dt.Rows.Cast<DataRow>().Select(r => new DistributionAreaForSupplierViewModel
            {
                ProvId = Convert.ToInt32(r["ProvId"]),
                Name = r["Name"].ToString(),
                Count = Convert.ToInt32(r["SupplierCount"])
            }).ToList();
        }

        /// <summary>
        /// pagerSetting.Page 从0开始
        /// </summary>
        public IList<SupplierViewModel> GetSuppliers(ChemicalIdAndProviceIdRequestToService request, BusinessRangeByCountryViewModel range, PagerSetting pagerSetting, string language)
        {
            // Page is zero-based and clamped at 0: Page 2 with PageSize 20 passes offset 40 and
            // count 20, and Page -1 passes offset 0.
            DataSet ds = this._supplierModelRepository.GetSuppliers(request.ChemicalId, Scope(range), request.ProviceId, Math.Max(pagerSetting.Page, 0) * pagerSetting.PageSize, pagerSetting.PageSize, IsChinese(language));
            // The total must sit in the first row of the DataSet's second table, and an empty
            // second table throws. It is written into pagerSetting before the rows are mapped, so
            // the caller reads it from the object it passed in.
            pagerSetting.Total = Convert.ToInt32(ds.Tables[1].Rows[0]["Total"]);
            // Name and Nationality come from single columns here, so the language choice rests on
            // the boolean passed to the repository above.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => new SupplierViewModel
            {
                Id = Convert.ToInt32(r["CBSID"]),
                Name = r["SupplierName"].ToString(),
                Nationality = r["Nationality"].ToString(),
                Tel = r["Tel"].ToString(),
                Fax = r["Fax"].ToString(),
                Email = r["Email"].ToString(),
                Url = r["URL"].ToString()
            }).ToList();
        }

        public SupplierViewModel GetSupplier(SupplierIdRequestToService request, string language)
        {
            DataTable dt = this._supplierModelRepository.GetSupplier(request.Id);
            // An unknown id yields null rather than an exception.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow r = dt.Rows[0];
            // For Chinese, Name falls back to SupplierEName when SupplierCName is empty or a
            // database null, because DBNull.ToString() is empty. Nationality has no such fallback.
            return new SupplierViewModel
            {
                Id = Convert.ToInt32(r["CBSID"]),
                Name = (IsChinese(language) && r["SupplierCName"].ToString() != "" ? r["SupplierCName"] : r["SupplierEName"]).ToString(),
                Nationality = (IsChinese(language) ? r["SCNationality"] : r["SNationality"]).ToString(),
                Tel = r["Tel"].ToString(),
                Fax = r["Fax"].ToString(),
                Email = r["Email"].ToString(),
                Url = r["URL"].ToString(),
                Summary = r["Summary"].ToString()
            };
        }

        /// <summary>
        /// Shared mapper for both news and activity rows. InputTime goes through
        /// Convert.ToDateTime, so a null value there throws.
        /// </summary>
        private static IList<SupplierCmsViewModel> ToCms(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => new SupplierCmsViewModel
            {
                Id = Convert.ToInt32(r["Id"]),
                SupplierId = Convert.ToInt32(r["SupplierId"]),
                Title = r["Title"].ToString(),
                Content = r["Content"].ToString(),
                InputTime = Convert.ToDateTime(r["InputTime"])
            }).ToList();
        }

        public IList<SupplierCmsViewModel> GetNewsFromSupplier(SupplierIdRequestToService request, string language)
        {
            // Type code "N" selects news rows; the activity methods below pass "A" to the same
            // repository calls.
            return ToCms(this._supplierModelRepository.GetSupplierCms(request.Id, "N"));
        }

        public SupplierCmsViewModel GetNewFromSupplier(int id, string language)
        {
            // Returns null when the id matches no news row.
            return ToCms(this._supplierModelRepository.GetSupplierCmsById(id, "N")).FirstOrDefault();
        }

        /// <summary>
        /// 同一供应商的其他新闻（最新10条）
        /// </summary>
        public IList<SupplierCmsViewModel> GetRelatedNewsFromSupplier(SupplierIdRequestToService request, string language)
        {
            // Take(10) keeps the first ten rows in the order the repository returns them. A
            // shorter list comes back whole.
            return ToCms(this._supplierModelRepository.GetSupplierCms(request.Id, "N")).Take(10).ToList();
        }

        public IList<SupplierCmsViewModel> GetActivitiesForSuppliers(SupplierIdRequestToService request, string language)
        {
            return ToCms(this._supplierModelRepository.GetSupplierCms(request.Id, "A"));
        }

        public SupplierCmsViewModel GetActivitiesForSupplier(int id, string language)
        {
            // Returns null when no activity row has this id.
            return ToCms(this._supplierModelRepository.GetSupplierCmsById(id, "A")).FirstOrDefault();
        }

        /// <summary>
        /// 供应该化学品的供应商（zh-cn 取中文名称与网址）
        /// </summary>
        public IList<SupplierViewModel> GetSuppliersFrom(ChemicalIdAndProviceIdRequestToService request, string language)
        {
            // Case-sensitive like ToSupplier, so only exactly "zh-cn" switches the name,
            // nationality and URL columns.
            bool zh = language == "zh-cn";
            // Id and CBSID are both read from the CBSID column, one converted to int and one kept
            // as text. The Chinese branch reads URLCN instead of URL.
            return this._supplierModelRepository.GetSuppliersOfProduct(request.ChemicalId, request.ProviceId).Rows.Cast<DataRow>().Select(r => new SupplierViewModel
            {
                Id = Convert.ToInt32(r["CBSID"]),
                CBSID = r["CBSID"].ToString(),
                Name = r[zh ? "SupplierCName" : "SupplierEName"].ToString(),
                Nationality = r[zh ? "SCNationality" : "SNationality"].ToString(),
                Tel = r["Tel"].ToString(),
                Fax = r["Fax"].ToString(),
                Email = r["Email"].ToString(),
                Url = r[zh ? "URLCN" : "URL"].ToString()
            }).ToList();
        }
    }
}
