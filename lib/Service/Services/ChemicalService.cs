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

        public ChemicalViewModel GetChemical(ChemicalIdRequestToService request, string language)
        {
            DataTable dt = this._chemicalRepository.GetChemical(request.Id);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow row = dt.Rows[0];
            return new ChemicalViewModel
            {
                Id = Utils.Utils.GetString(row, "CBNumber"),
                Name = Utils.Utils.GetString(row, "ProdName"),
                EnglishName = Utils.Utils.GetString(row, "ProdEName"),
                Cas = Utils.Utils.GetString(row, "CAS"),
                MolecularFormula = Utils.Utils.GetString(row, "MF")
            };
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
    }
}
