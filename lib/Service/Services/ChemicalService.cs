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
            DataSet ds = this._chemicalRepository.GetNewChemicals(language, pager.Skip, pager.PageSize);
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => new ChemicalForNewViewModel
            {
                Id = r["CBNumber"].ToString(),
                Name = r["Name"].ToString(),
                Cas = r["CAS"].ToString(),
                InputTime = r["InputTime"] is DateTime ? ((DateTime)r["InputTime"]).ToString("yyyy-MM-dd") : ""
            }).ToList();
        }

        public DataTable GetInquiryList()
        {
            throw new NotImplementedException();
        }

        public DataSet ImageProduct_Globa(int page, int pageSize)
        {
            throw new NotImplementedException();
        }

        public IList<ChemicalViewModel> GetGeneralChemicals(string language, PagerSetting pager)
        {
            return ToChemicals(this._chemicalRepository.GetGeneralChemicals(language, pager.Skip, pager.PageSize), pager);
        }

        public IList<ChemicalViewModel> GetChemicals(CasIndexRequestToService request, string language, PagerSetting pager)
        {
            return ToChemicals(this._chemicalRepository.GetChemicalsByCasIndex(request.Id, language, pager.Skip, pager.PageSize), pager);
        }

        public IList<ChemicalViewModel> GetChemicals(SupplierIdRequestToService request, string language, PagerSetting pager)
        {
            return ToChemicals(this._chemicalRepository.GetChemicalsBySupplier(request.Id, language, pager.Skip, pager.PageSize), pager);
        }

        public IList<ChemicalForRelateViewModel> GetChemicals(ChemicalIdRequestToService request, string language)
        {
            IList<ChemicalForRelateViewModel> list = new List<ChemicalForRelateViewModel>();
            foreach (DataRow row in this._chemicalRepository.GetChemicals(request.Id, request.SymbolType).Rows)
            {
                list.Add(new ChemicalForRelateViewModel
                {
                    Id = Utils.Utils.GetString(row, "CBNumber"),
                    Name = Utils.Utils.GetString(row, "ProdName"),
                    EnglishName = Utils.Utils.GetString(row, "ProdEName"),
                    Cas = Utils.Utils.GetString(row, "CAS")
                });
            }
            return list;
        }

        /// <summary>
        /// CAS页地址（英文CASEN_，其余CAS_）
        /// </summary>
        public string GetCasDBUrl(ChemicalIdRequestToService request, string language)
        {
            ChemicalViewModel chemical = GetChemical(request, language);
            if (chemical == null || string.IsNullOrEmpty(chemical.Cas))
            {
                return string.Empty;
            }
            return (string.Equals(language, "en-us", System.StringComparison.OrdinalIgnoreCase) ? "/CASEN_" : "/CAS_") + chemical.Cas + ".htm";
        }

        /// <summary>
        /// [0]产品数量，[1]是否政府禁售（"1"）
        /// </summary>
        public string[] GetGovermentforbidProductNum(string cbnumber)
        {
            DataTable dt = this._chemicalRepository.GetGovermentforbidProductNum(cbnumber);
            if (dt.Rows.Count == 0)
            {
                return new[] { "0", "0" };
            }
            return new[] { Utils.Utils.GetString(dt.Rows[0], "ProductNum"), Utils.Utils.GetString(dt.Rows[0], "IsForbid") };
        }

        public string GetIPType(string ip)
        {
            return this._chemicalRepository.GetIPType(ip);
        }

        public string GetCompanyAuthenticationID(string userName)
        {
            string id = this._chemicalRepository.GetCompanyAuthenticationID(userName);
            return string.IsNullOrEmpty(id) ? "0" : id;
        }

        public ChemicalViewModel GetChemical(ChemicalIdRequestToService request, string language)
        {
            DataTable dt = this._chemicalRepository.GetChemical(request.Id, language);
            return dt.Rows.Count > 0 ? ToChemical(dt.Rows[0]) : null;
        }

        public IList<ChemicalForCasViewModel> GetChemical(CasRequestToService request, string language)
        {
            throw new NotImplementedException();
        }

        public string GetStructImage(ChemicalIdRequestToService request)
        {
            throw new NotImplementedException();
        }

        public string GetReWriteUrl(string id)
        {
            return this._chemicalRepository.GetReWriteUrl(id);
        }

        public IList<SupplierViewModel> GetProductSuppliers(CasIndexRequestToService request, string language, PagerSetting pager)
        {
            DataSet ds = this._chemicalRepository.GetProductSuppliers(request.Id, pager.Skip, pager.PageSize);
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => SupplierService.ToSupplier(r, language)).ToList();
        }

        public SupplierViewModel GetProductSupplierDetail(int supplierId, string language)
        {
            DataTable dt = this._chemicalRepository.GetSupplier(supplierId);
            return dt.Rows.Count > 0 ? SupplierService.ToSupplier(dt.Rows[0], language) : null;
        }

        /// <summary>
        /// 分页结果(行, 总数) → 视图模型, 总数写回分页设置
        /// </summary>
        private static IList<ChemicalViewModel> ToChemicals(DataSet ds, PagerSetting pager)
        {
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(ToChemical).ToList();
        }

        private static ChemicalViewModel ToChemical(DataRow row)
        {
            return new ChemicalViewModel
            {
                Id = row["CBNumber"].ToString(),
                Name = row["Name"].ToString(),
                EnglishName = row.Table.Columns.Contains("ProdEName") ? row["ProdEName"].ToString() : "",
                Cas = row["CAS"].ToString(),
                MF = row.Table.Columns.Contains("MF") ? row["MF"].ToString() : ""
            };
        }
    }
}
