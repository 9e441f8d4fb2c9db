/*
 * Gathers chemical product data from the chemical repository for listing, detail and supplier
 * pages, mapping DataTable rows into view models or passing DataSets through unchanged. Paged
 * queries return two tables, the rows and then a one-cell total, and the total is copied into the
 * caller's PagerSetting. Rows become ChemicalViewModel through two converters: a short one that
 * tolerates missing ProdEName and MF columns, and a language-aware one that picks the display name
 * with NameOf and fills optional columns with Column. URL helpers build site-relative paths from
 * ids and CAS numbers.
 */
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
using System.Net;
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
            // Tables[1] holds the total count, which is stored in the pager before the rows are
            // mapped.
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => new ChemicalForNewViewModel
            {
                Id = r["CBNumber"].ToString(),
                CBNumber = r["CBNumber"].ToString(),
                Name = r["Name"].ToString(),
                Cas = r["CAS"].ToString(),
                InputTime = r["InputTime"] is DateTime ? ((DateTime)r["InputTime"]).ToString("yyyy-MM-dd") : ""
            }).ToList();
        }

        public DataTable GetInquiryList()
        {
            return this._chemicalRepository.GetInquiryList();
        }

        public DataSet ImageProduct_Globa(int page, int pageSize)
        {
            // A PagerSetting is built only to turn the page number and size into a row skip, and
            // no total is recorded for this DataSet.
            return this._chemicalRepository.ImageProduct_Globa(new PagerSetting(page, pageSize).Skip, pageSize);
        }

        public IList<ChemicalViewModel> GetGeneralChemicals(string language, PagerSetting pager)
        {
            // The general, CAS-index and supplier listings all share ToChemicals, so each one sets
            // pager.Total the same way.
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
            // The caller's SymbolType chooses the relation kind, while GetChemicalsForRawMaterials
            // fixes it to "S".
            return ToRelates(this._chemicalRepository.GetRelates(request.Id, request.SymbolType), language);
        }

        /// <summary>
        /// CAS页地址（英文CASEN_，其余CAS_）
        /// </summary>
        public string GetCasDBUrl(ChemicalIdRequestToService request, string language)
        {
            ChemicalViewModel chemical = GetChemical(request, language);
            // A missing chemical or an empty CAS number gives an empty string, so no link is
            // built.
            if (chemical == null || string.IsNullOrEmpty(chemical.Cas))
            {
                return string.Empty;
            }
            // The language match ignores case, so "EN-US" and "en-us" both give the English form:
            // CAS 123 becomes "/CASEN_123.htm", and any other language gives "/CAS_123.htm".
            return (string.Equals(language, "en-us", System.StringComparison.OrdinalIgnoreCase) ? "/CASEN_" : "/CAS_") + chemical.Cas + ".htm";
        }

        public IList<ChemicalViewModel> GetChemical(CasRequestToService request, string language)
        {
            // One CAS number can match several products, so every row is mapped with names for the
            // requested language.
            return this._chemicalRepository.GetChemicalsByCas(request.Cas).Rows.Cast<DataRow>().Select(r => ToChemical(r, language)).ToList();
        }

        /// <summary>
        /// 结构式图片地址
        /// </summary>
        public string GetStructImage(ChemicalIdRequestToService request)
        {
            // The path is built from the id alone, and nothing checks that the image exists.
            return "/CAS/GIF/" + request.Id + ".gif";
        }

        public string GetReWriteUrl(string id)
        {
            return this._chemicalRepository.GetReWriteUrl(id);
        }

        public IList<SupplierViewModel> GetProductSuppliers(CasIndexRequestToService request, string language, PagerSetting pager)
        {
            DataSet ds = this._chemicalRepository.GetProductSuppliers(request.Id, pager.Skip, pager.PageSize);
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            // Supplier rows go through SupplierService.ToSupplier, so both services map supplier
            // columns the same way.
            return ds.Tables[0].Rows.Cast<DataRow>().Select(r => SupplierService.ToSupplier(r, language)).ToList();
        }

        public SupplierViewModel GetProductSupplierDetail(int supplierId, string language)
        {
            DataTable dt = this._chemicalRepository.GetSupplier(supplierId);
            // Null when the supplier id has no row.
            return dt.Rows.Count > 0 ? SupplierService.ToSupplier(dt.Rows[0], language) : null;
        }

        /// <summary>
        /// 分页结果(行, 总数) → 视图模型, 总数写回分页设置
        /// </summary>
        private static IList<ChemicalViewModel> ToChemicals(DataSet ds, PagerSetting pager)
        {
            // Expects a second table with at least one row; it holds the total for the whole
            // query, not the count of this page.
            pager.Total = Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ds.Tables[0].Rows.Cast<DataRow>().Select(ToChemical).ToList();
        }

        /// <summary>
        /// ProdEName and MF are optional here and become empty strings when the result set lacks
        /// them, while CBNumber, Name and CAS must exist.
        /// </summary>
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

        /// <summary>
        /// Needs CBNumber, CAS, MF and the ProdCName, ProdEName and ProdJPName columns; the German
        /// and Korean names, MW and the two flags are optional. Missing flags default to "0", the
        /// same fallback GetGovermentforbidProductNum uses for a missing chemical.
        /// </summary>
        private static ChemicalViewModel ToChemical(DataRow r, string language)
        {
            return new ChemicalViewModel
            {
                Id = r["CBNumber"].ToString(),
                CBNumber = r["CBNumber"].ToString(),
                Name = NameOf(r, language),
                EnglishName = r["ProdEName"].ToString(),
                CName = r["ProdCName"].ToString(),
                EName = r["ProdEName"].ToString(),
                JPName = r["ProdJPName"].ToString(),
                DEName = Column(r, "ProdDEName", ""),
                KRName = Column(r, "ProdKRName", ""),
                Cas = r["CAS"].ToString(),
                MF = r["MF"].ToString(),
                MW = Column(r, "MW", ""),
                ISGovermentforbidProduct = Column(r, "ISGovermentforbidProduct", "0"),
                dangerProductNum = Column(r, "dangerProductNum", "0")
            };
        }

        /// <summary>
        /// The fallback applies only when the column is absent; a column that exists but holds
        /// DBNull gives an empty string, because DBNull.ToString() is empty.
        /// </summary>
        private static string Column(DataRow r, string column, string missing)
        {
            return r.Table.Columns.Contains(column) ? r[column].ToString() : missing;
        }

        /// <summary>
        /// Every item gets the same RecordCount, the total passed in by the caller rather than the
        /// row count of this page. Id, CBSID and InputTime must convert, so a null in any of them
        /// throws.
        /// </summary>
        private static IList<FreeProductViewModel> ToFreeProducts(DataTable dt, int recordCount)
        {
            return dt.Rows.Cast<DataRow>().Select(r => new FreeProductViewModel
            {
                Id = Convert.ToInt32(r["Id"]),
                CBNumber = r["CBNumber"].ToString(),
                ProductName = r["ProductName"].ToString(),
                Cas = r["Cas"].ToString(),
                SupplyNumber = Convert.ToInt32(r["CBSID"]),
                SupplierName = r["SupplierName"].ToString(),
                Area = r["Area"].ToString(),
                InputTime = Convert.ToDateTime(r["InputTime"]),
                RecordCount = recordCount
            }).ToList();
        }

        public ChemicalViewModel GetChemical(ChemicalIdRequestToService request, string language)
        {
            // Null when the id has no row; otherwise the first row, with names for the requested
            // language.
            DataTable dt = this._chemicalRepository.GetChemical(request.Id);
            return dt.Rows.Count == 0 ? null : ToChemical(dt.Rows[0], language);
        }

        public DataSet GetImageProduct(string cbnumber)
        {
            return this._chemicalRepository.GetImageProduct(cbnumber);
        }

        public string GetProductDescription(string cbnumber)
        {
            // The description is always requested with the "CN" code whatever the caller's
            // language, and a null result becomes an empty string through Convert.ToString.
            return Convert.ToString(this._chemicalRepository.GetProductDescription(cbnumber, "CN"));
        }

        public SynonymViewModel GetSynonym(ChemicalIdRequestToService request, string language)
        {
            // "zh-cn" gives "CNP", "ja-jp" gives "JP", and any other value, null included, gives
            // "ENP". This match is case-sensitive, unlike NameOf.
            string type = language == "zh-cn" ? "CNP" : language == "ja-jp" ? "JP" : "ENP";
            DataTable dt = this._chemicalRepository.GetSynonyms(request.Id, type);
            return new SynonymViewModel { Synonyms = dt.Rows.Cast<DataRow>().Select(r => r["SYMBOL_TEXT"].ToString()).ToList() };
        }

        /// <summary>
        /// IP类型（A为国内），不在任何IP段内为空字符串
        /// </summary>
        public string GetIPType(string ip)
        {
            IPAddress address;
            // Unparseable input and IPv6 addresses, which have 16 bytes, return an empty string
            // before any lookup is made.
            if (!IPAddress.TryParse(ip ?? "", out address) || address.GetAddressBytes().Length != 4)
            {
                return "";
            }
            byte[] b = address.GetAddressBytes();
            // Packs the four bytes big-endian into one number: bytes 1, 2, 3, 4 give 16777216 +
            // 131072 + 768 + 4 = 16909060. The first byte is widened to long because shifting a
            // value of 128 or more left by 24 would go negative in int, while the other shifts fit
            // in int.
            long value = ((long)b[0] << 24) + (b[1] << 16) + (b[2] << 8) + b[3];
            // A null result from the range lookup becomes an empty string.
            return Convert.ToString(this._chemicalRepository.GetIPType(value));
        }

        /// <summary>
        /// 资质认证ID，没有记录为"0"
        /// </summary>
        public string GetCompanyAuthenticationID(string userName)
        {
            object id = this._chemicalRepository.GetCompanyAuthenticationID(userName);
            // A null result maps to "0", but a DBNull result is not null and gives its empty
            // ToString instead.
            return id == null ? "0" : id.ToString();
        }

        public IList<AreaProductViewModel> GetAreaFreeProductCount(ChemicalIdRequestToService request)
        {
            // PCount must be a non-null number in every row.
            return this._chemicalRepository.GetAreaFreeProductCount(request.Id).Rows.Cast<DataRow>().Select(r => new AreaProductViewModel
            {
                ProvId = r["ProvId"].ToString(),
                PCName = r["PCName"].ToString(),
                PEName = r["PEName"].ToString(),
                PCount = Convert.ToInt32(r["PCount"])
            }).ToList();
        }

        public ProductInfoAndDescriptonViewModel GetGetProductInfoAndDescripton(ChemicalIdRequestToService request, string language)
        {
            DataTable dt = this._chemicalRepository.GetChemical(request.Id);
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            DataRow r = dt.Rows[0];
            // The description comes from a second repository call, again fixed to the "CN" code.
            return new ProductInfoAndDescriptonViewModel
            {
                CbNumber = r["CBNumber"].ToString(),
                ChineseName = r["ProdCName"].ToString(),
                EnglishName = r["ProdEName"].ToString(),
                Cas = r["CAS"].ToString(),
                Description = Convert.ToString(this._chemicalRepository.GetProductDescription(request.Id, "CN"))
            };
        }

        /// <summary>
        /// pageIndex 从1开始；没有产品时为null
        /// </summary>
        public IList<FreeProductViewModel> GetFreeProduct(ChemicalIdRequestToService request, int pageIndex, int pageSize, string areaId)
        {
            // A pageIndex below 1 is treated as 1: page 3 of size 20 skips 40 rows, and page 0
            // skips none. areaId must be an integer string, or int.Parse throws.
            DataSet ds = this._chemicalRepository.GetFreeProduct(request.Id, (Math.Max(pageIndex, 1) - 1) * pageSize, pageSize, int.Parse(areaId));
            // An empty page returns null instead of an empty list; otherwise every item carries
            // the Total value from the second table.
            return ds.Tables[0].Rows.Count == 0 ? null : ToFreeProducts(ds.Tables[0], Convert.ToInt32(ds.Tables[1].Rows[0]["Total"]));
        }

        public IList<ChemicalViewModel> GetRelatedProduct(ChemicalIdRequestToService request)
        {
            // Related products always get Chinese display names, falling back to the English name
            // where the Chinese one is empty.
            return this._chemicalRepository.GetRelatedProduct(request.Id).Rows.Cast<DataRow>().Select(r => ToChemical(r, "zh-cn")).ToList();
        }

        public IList<FreeProductViewModel> GetSupplierLatestrelease(ChemicalIdRequestToService request)
        {
            DataTable dt = this._chemicalRepository.GetSupplierLatestrelease(request.Id);
            // There is no separate total here, so the record count is this table's own row count.
            return ToFreeProducts(dt, dt.Rows.Count);
        }

        /// <summary>
        /// [0] 危化品编号数，[1] 是否政府禁止产品("1"/"0")
        /// </summary>
        public string[] GetGovermentforbidProductNum(string cbnumber)
        {
            DataTable dt = this._chemicalRepository.GetChemical(cbnumber);
            // A missing chemical gives { "0", "0" }. Otherwise both columns are read directly, so
            // unlike ToChemical they must be present in the result.
            return dt.Rows.Count == 0 ? new[] { "0", "0" } : new[] { dt.Rows[0]["dangerProductNum"].ToString(), dt.Rows[0]["ISGovermentforbidProduct"].ToString() };
        }

        /// <summary>
        /// 展台公司信息：request.Id 为供应商编号
        /// </summary>
        public CompanyInformationViewModel GetCompanyInformation(ChemicalIdRequestToService request)
        {
            // request.Id must parse as an integer, and the lookup must return at least one row,
            // because Rows[0] on an empty table throws.
            DataRow r = this._chemicalRepository.GetCompanyInformation(int.Parse(request.Id)).Rows[0];
            return new CompanyInformationViewModel
            {
                SupplyNumber = Convert.ToInt32(r["CBSID"]),
                CompanyName = r["SupplierCName"].ToString(),
                EnglishName = r["SupplierEName"].ToString(),
                Tel = r["Tel"].ToString(),
                Fax = r["Fax"].ToString(),
                Email = r["Email"].ToString(),
                Url = r["URL"].ToString(),
                Summary = r["Summary"].ToString()
            };
        }

        public EnterprisePhysicalExaminationViewModel GetEnterprisePhysicalExaminationModel(ChemicalIdRequestToService request)
        {
            DataTable dt = this._chemicalRepository.GetEnterprisePhysicalExamination(int.Parse(request.Id));
            // Only the first row is mapped, and no rows yields null. Score and CheckTime must be
            // non-null.
            return dt.Rows.Cast<DataRow>().Select(r => new EnterprisePhysicalExaminationViewModel
            {
                RegisteredCapital = r["RegisteredCapital"].ToString(),
                LicenseState = r["LicenseState"].ToString(),
                Score = Convert.ToInt32(r["Score"]),
                CheckTime = Convert.ToDateTime(r["CheckTime"])
            }).FirstOrDefault();
        }

        /// <summary>
        /// 供应商的免费产品（pageindex 从1开始）
        /// </summary>
        public object GetFreeProductBySupplyNumber(string supplyNumber, int pageIndex, int pageSize)
        {
            // Uses the same page arithmetic as GetFreeProduct, but an empty page comes back as an
            // empty list instead of null, and the second table must still hold a Total row.
            DataSet ds = this._chemicalRepository.GetFreeProductBySupplyNumber(int.Parse(supplyNumber), (Math.Max(pageIndex, 1) - 1) * pageSize, pageSize);
            return ToFreeProducts(ds.Tables[0], Convert.ToInt32(ds.Tables[1].Rows[0]["Total"]));
        }

        public bool VerifyIP(string ip)
        {
            return this._chemicalRepository.VerifyIP(ip);
        }

        public IEnumerable<ChemicalPrecisionKeyWordViewModel> GetPrecisionChemicalForSearch(string keyWord)
        {
            IList<ChemicalPrecisionKeyWordViewModel> list = new List<ChemicalPrecisionKeyWordViewModel>();
            // Only the ChemicalId column is taken from each row, and the whole list is built
            // before it is returned.
            foreach (DataRow row in this._chemicalRepository.GetPrecisionChemicalForSearch(keyWord).Rows)
            {
                list.Add(new ChemicalPrecisionKeyWordViewModel { ChemicalId = row["ChemicalId"].ToString() });
            }
            return list;
        }

        public TotalChemicalViewModel TotalChemicalResources(string cbnumber)
        {
            // Expects at least one summary row, and all five counts in it must be non-null
            // numbers.
            DataRow row = this._chemicalRepository.TotalChemicalResources(cbnumber).Rows[0];
            TotalChemicalViewModel model = new TotalChemicalViewModel
            {
                GNSPCount = Convert.ToInt32(row["GNSPCount"]),
                GWSPCount = Convert.ToInt32(row["GWSPCount"]),
                MSDSCount = Convert.ToInt32(row["MSDSCount"]),
                ReagentMallCount = Convert.ToInt32(row["ReagentMallCount"]),
                IsInDangerCatalog = Convert.ToInt32(row["IsInDangerCatalog"]) > 0
            };
            // globalCount is the sum of the domestic and foreign supply counts, so 12 and 5 give
            // 17. It is set after construction because it reads the two fields filled there.
            model.globalCount = model.GNSPCount + model.GWSPCount;
            return model;
        }

        /// <summary>
        /// 按语言取化学品名称列（无该语言名称时取英文名）
        /// </summary>
        private static string NameOf(DataRow r, string language)
        {
            string column = "ProdEName";
            // The language is lower-cased and null becomes empty, so the match ignores case and
            // any unknown language keeps ProdEName.
            switch ((language ?? "").ToLower())
            {
                case "zh-cn": column = "ProdCName"; break;
                case "ja-jp": column = "ProdJPName"; break;
                case "de-de": column = "ProdDEName"; break;
                case "ko-kr": column = "ProdKRName"; break;
            }
            string name = r[column].ToString();
            // An empty localized name falls back to English, so ja-jp with an empty ProdJPName
            // returns ProdEName. The chosen column must exist in the row, or the indexer throws.
            return name.Length > 0 ? name : r["ProdEName"].ToString();
        }

        private static IList<ChemicalForRelateViewModel> ToRelates(DataTable table, string language)
        {
            // Relations reuse NameOf, so their names follow the same language fallback, and
            // ProdEName must exist in the row.
            return table.Rows.Cast<DataRow>().Select(r => new ChemicalForRelateViewModel { Id = r["CBNumber"].ToString(), CBNumber = r["CBNumber"].ToString(), Name = NameOf(r, language), EnglishName = r["ProdEName"].ToString(), Cas = r["CAS"].ToString() }).ToList();
        }

        private IList<ChemicalPropertyViewModel> GetProperties(string cbnumber, string symbolType)
        {
            // PropertyCName is used as the property name for every symbol type and language.
            return this._chemicalRepository.GetProperties(cbnumber, symbolType).Rows.Cast<DataRow>()
                .Select(r => new ChemicalPropertyViewModel { Name = r["PropertyCName"].ToString(), Value = r["PropertyValue"].ToString() }).ToList();
        }

        /// <summary>
        /// 语言对应的用途代码
        /// </summary>
        private static string UseType(string language)
        {
            // en-us maps to "E", ja-jp to "JP", de-de to "DE" and ko-kr to "KR"; zh-cn, null and
            // any other value fall to "D".
            switch ((language ?? "").ToLower())
            {
                case "en-us": return "E";
                case "ja-jp": return "JP";
                case "de-de": return "DE";
                case "ko-kr": return "KR";
                default: return "D";
            }
        }

        public string GetChemicalSummary(ChemicalIdRequestToService request, string language)
        {
            // Only zh-cn asks for the "CN" introduction, and every other language gets "EN". No
            // row gives an empty string.
            DataTable table = this._chemicalRepository.GetIntro(request.Id, language == "zh-cn" ? "CN" : "EN");
            return table.Rows.Count == 0 ? "" : table.Rows[0]["Intro"].ToString();
        }

        public IList<ChemicalPropertyViewModel> GetChemicalPropertyForNature(ChemicalIdRequestToService request, string language)
        {
            // The nature and other properties both pass the caller's SymbolType, while the use
            // properties get their code from the language through UseType.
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
            // Each relation's CBNumber becomes ChemicalId and its localized Name is put into
            // RelateType.
            return ToRelates(this._chemicalRepository.GetRelates(request.Id, "S"), language)
                .Select(c => new RawMaterialsViewModel { ChemicalId = c.CBNumber, RelateType = c.Name }).ToList();
        }

        public IList<ChemicalForRelateViewModel> RelatedChemicalCatalog(ChemicalIdRequestToService request, string language)
        {
            return ToRelates(this._chemicalRepository.GetRelatedChemicalCatalog(request.Id), language);
        }

        public ChemicalViewModel GetChemicalOld(ChemicalIdRequestToService request, string language)
        {
            // Delegates unchanged to GetChemical, so both methods return the same result.
            return GetChemical(request, language);
        }

        public IList<ChemicalPropertyViewModel> GetChemicalPropertyForNatureOld(ChemicalIdRequestToService request, string language)
        {
            return GetProperties(request.Id, request.SymbolType);
        }

        public IList<ChemicalProductPriceViewModel> GetChemicalProductPrice(ChemicalIdRequestToService request, string market)
        {
            // UpdateTime must be non-null and is shortened to yyyy-MM-dd, and SupplierName is
            // filled from the English supplier name column.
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
            // Returns the English product name, or an empty string when the number has no row.
            return table.Rows.Count == 0 ? "" : table.Rows[0]["ProdEName"].ToString();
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
            // The link is built only when a Korean name is present; the name itself does not
            // appear in the URL.
            return string.IsNullOrEmpty(krName) ? "" : "/ChemicalProductProperty_KR_" + id + ".htm";
        }
    }
}
