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
    


        /// <summary>
        /// 按语言取化学品名称列（无该语言名称时取英文名）
        /// </summary>
        private static string NameOf(DataRow r, string language)
        {
            string column = "ProdEName";
            switch ((language ?? "").ToLower())
            {
                case "zh-cn": column = "ProdCName"; break;
                case "ja-jp": column = "ProdJPName"; break;
                case "de-de": column = "ProdDEName"; break;
                case "ko-kr": column = "ProdKRName"; break;
            }
            string name = r[column].ToString();
            return name.Length > 0 ? name : r["ProdEName"].ToString();
        }

        private static ChemicalViewModel ToChemical(DataRow r, string language)
        {
            return new ChemicalViewModel
            {
                Id = r["CBNumber"].ToString(),
                CBNumber = r["CBNumber"].ToString(),
                Name = NameOf(r, language),
                CName = r["ProdCName"].ToString(),
                EName = r["ProdEName"].ToString(),
                JPName = r["ProdJPName"].ToString(),
                DEName = r["ProdDEName"].ToString(),
                KRName = r["ProdKRName"].ToString(),
                Cas = r["CAS"].ToString(),
                MF = r["MF"].ToString(),
                MW = r["MW"].ToString(),
                ISGovermentforbidProduct = r["ISGovermentforbidProduct"].ToString(),
                dangerProductNum = r["dangerProductNum"].ToString()
            };
        }

        private static IList<ChemicalForRelateViewModel> ToRelates(DataTable table, string language)
        {
            return table.Rows.Cast<DataRow>().Select(r => new ChemicalForRelateViewModel { CBNumber = r["CBNumber"].ToString(), Name = NameOf(r, language), Cas = r["CAS"].ToString() }).ToList();
        }

        private IList<ChemicalPropertyViewModel> GetProperties(string cbnumber, string symbolType)
        {
            return this._chemicalRepository.GetProperties(cbnumber, symbolType).Rows.Cast<DataRow>()
                .Select(r => new ChemicalPropertyViewModel { Name = r["PropertyCName"].ToString(), Value = r["PropertyValue"].ToString() }).ToList();
        }

        /// <summary>
        /// 语言对应的用途代码
        /// </summary>
        private static string UseType(string language)
        {
            switch ((language ?? "").ToLower())
            {
                case "en-us": return "E";
                case "ja-jp": return "JP";
                case "de-de": return "DE";
                case "ko-kr": return "KR";
                default: return "D";
            }
        }

        public ChemicalViewModel GetChemical(ChemicalIdRequestToService request, string language)
        {
            DataTable table = this._chemicalRepository.GetChemical(request.Id);
            return table.Rows.Count == 0 ? null : ToChemical(table.Rows[0], language);
        }

        public IList<ChemicalViewModel> GetChemical(CasRequestToService request, string language)
        {
            return this._chemicalRepository.GetChemicalsByCas(request.Cas).Rows.Cast<DataRow>().Select(r => ToChemical(r, language)).ToList();
        }

        public IList<string> GetSynonym(ChemicalIdRequestToService request, string language)
        {
            string type = language == "zh-cn" ? "CNP" : language == "ja-jp" ? "JP" : "ENP";
            return this._chemicalRepository.GetSynonyms(request.Id, type).Rows.Cast<DataRow>().Select(r => r["SYMBOL_TEXT"].ToString()).ToList();
        }

        public string GetChemicalSummary(ChemicalIdRequestToService request, string language)
        {
            DataTable table = this._chemicalRepository.GetIntro(request.Id, language == "zh-cn" ? "CN" : "EN");
            return table.Rows.Count == 0 ? "" : table.Rows[0]["Intro"].ToString();
        }

        public IList<ChemicalForRelateViewModel> GetChemicals(ChemicalIdRequestToService request, string language)
        {
            return ToRelates(this._chemicalRepository.GetRelates(request.Id, request.SymbolType), language);
        }

        public IList<ChemicalPropertyViewModel> GetChemicalPropertyForNature(ChemicalIdRequestToService request, string language)
        {
            return GetProperties(request.Id, request.SymbolType);
        }

        public IList<ChemicalPropertyViewModel> GetChemicalPropertyForUse(ChemicalIdRequestToService request, string language)
        {
            return GetProperties(request.Id, UseType(language));
        }

        public IList<ChemicalPropertyViewModel> GetChemicalPropertyForOther(ChemicalIdRequestToService request, string language)
        {
            return GetProperties(request.Id, request.SymbolType);
        }

        /// <summary>
        /// 上游原料（关联类型 S）
        /// </summary>
        public IList<RawMaterialsViewModel> GetChemicalsForRawMaterials(ChemicalIdRequestToService request, string language)
        {
            return ToRelates(this._chemicalRepository.GetRelates(request.Id, "S"), language)
                .Select(c => new RawMaterialsViewModel { ChemicalId = c.CBNumber, RelateType = c.Name }).ToList();
        }

        public IList<ChemicalForRelateViewModel> RelatedChemicalCatalog(ChemicalIdRequestToService request, string language)
        {
            return ToRelates(this._chemicalRepository.GetRelatedChemicalCatalog(request.Id), language);
        }

        /// <summary>
        /// 访问者 IP 所属类型（A 为中国大陆），未登记的地址为空
        /// </summary>
        public string GetIPType(string ip)
        {
            System.Net.IPAddress address;
            if (!System.Net.IPAddress.TryParse(ip, out address) || address.GetAddressBytes().Length != 4)
            {
                return "";
            }
            byte[] b = address.GetAddressBytes();
            DataTable table = this._chemicalRepository.GetIPType(((long)b[0] << 24) + (b[1] << 16) + (b[2] << 8) + b[3]);
            return table.Rows.Count == 0 ? "" : table.Rows[0]["Type"].ToString();
        }

        public string GetCompanyAuthenticationID(string userName)
        {
            DataTable table = this._chemicalRepository.GetCompanyAuthenticationID(userName);
            return table.Rows.Count == 0 ? "0" : table.Rows[0]["CompanyAuthenticationID"].ToString();
        }

        public ChemicalViewModel GetChemicalOld(ChemicalIdRequestToService request, string language)
        {
            return GetChemical(request, language);
        }

        public IList<ChemicalPropertyViewModel> GetChemicalPropertyForNatureOld(ChemicalIdRequestToService request, string language)
        {
            return GetProperties(request.Id, request.SymbolType);
        }

        public IList<ChemicalProductPriceViewModel> GetChemicalProductPrice(ChemicalIdRequestToService request, string market)
        {
            return this._chemicalRepository.GetProductPrice(request.Id, market).Rows.Cast<DataRow>().Select(r => new ChemicalProductPriceViewModel
            {
                ProdName = r["ProdName"].ToString(),
                Purity = r["Purity"].ToString(),
                Package = r["Package"].ToString(),
                Price = r["Price"].ToString(),
                SupplierName = r["SupplierEName"].ToString(),
                UpdateTime = Convert.ToDateTime(r["UpdateTime"]).ToString("yyyy-MM-dd")
            }).ToList();
        }

        public string GetProdNameFromCBNumber(string cbnumber)
        {
            DataTable table = this._chemicalRepository.GetChemical(cbnumber);
            return table.Rows.Count == 0 ? "" : table.Rows[0]["ProdEName"].ToString();
        }

        /// <summary>
        /// 该化学品 CAS 号详情页网址
        /// </summary>
        public string GetCasDBUrl(ChemicalIdRequestToService request, string language)
        {
            DataTable table = this._chemicalRepository.GetChemical(request.Id);
            if (table.Rows.Count == 0 || table.Rows[0]["CAS"].ToString().Length == 0)
            {
                return "";
            }
            return (language == "en-us" ? "/CASEN_" : "/CAS_") + table.Rows[0]["CAS"] + ".htm";
        }

        public DataSet GetNFPA(string cbnumber, string ip, string language)
        {
            return this._chemicalRepository.GetNFPA(cbnumber);
        }

        public DataSet GetNFPADescription(string language)
        {
            return this._chemicalRepository.GetNFPADescription(language);
        }

        /// <summary>
        /// 韩文属性页的导航网址（无韩文名时为空）
        /// </summary>
        public string GetNavigateKR(string id, string krName)
        {
            return string.IsNullOrEmpty(krName) ? "" : "/ChemicalProductProperty_KR_" + id + ".htm";
        }

        /// <summary>
        /// 结构式图片地址
        /// </summary>
        public string GetStructImage(ChemicalIdRequestToService request)
        {
            return "/CAS/GIF/" + request.Id + ".gif";
        }

        public IList<ChemicalViewModel> GetGeneralChemicals(string language, PagerSetting pager)
        {
            throw new NotImplementedException();
        }

        public IList<ChemicalViewModel> GetChemicals(CasIndexRequestToService request, string language, PagerSetting pager)
        {
            throw new NotImplementedException();
        }

        public string GetReWriteUrl(string id)
        {
            throw new NotImplementedException();
        }
}
}
