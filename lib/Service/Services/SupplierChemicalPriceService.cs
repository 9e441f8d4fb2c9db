/*
 * Serves chemical price lists, product properties, related products, suppliers and descriptions,
 * mostly by passing a CAS or CB number to the repository. Price queries return DataTables that
 * ToViewModels copies column by column into view models, with the price type chosen by letter: "R"
 * for reagent prices and "F" for supplier prices. REWriteUrl turns keywords into the form used in
 * addresses.
 */
using System.Text.RegularExpressions;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Data;
using System.Collections.Generic;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Service.Interfaces;
using System.Linq;
using System;

namespace Com.ZenmeTro.Service.Services
{
    public class SupplierChemicalPriceService : ISupplierChemicalPriceService
    {
        private readonly ISupplierChemicalPriceRepository _supplierChemicalPriceRepository;

        public SupplierChemicalPriceService(ISupplierChemicalPriceRepository supplierChemicalPriceRepository)
        {
            this._supplierChemicalPriceRepository = supplierChemicalPriceRepository;
        }

        /// <summary>
        /// 试剂价格（PriceType R）
        /// </summary>
        public IList<SupplierChemicalPriceViewModel> GetSupplierChemicalPrices(CasRequestToService request, string language)
        {
            // The language is forwarded with the CAS number and the fixed "R" type.
            return ToViewModels(this._supplierChemicalPriceRepository.GetSupplierChemicalPrices(request.Cas, "R", language));
        }

        /// <summary>
        /// 关键字转为地址中的写法：非字母数字连续字符换成“-”
        /// </summary>
        public string REWriteUrl(string keyWords)
        {
            // The pattern keeps ASCII letters, digits and CJK characters from U+4E00 to U+9FA5 and
            // replaces each run of anything else with one hyphen; outer hyphens are then trimmed.
            // Example: "Sodium chloride (99%)" becomes "Sodium-chloride-99", and null becomes an
            // empty string.
            return Regex.Replace(keyWords ?? string.Empty, "[^0-9A-Za-z\\u4e00-\\u9fa5]+", "-").Trim('-');
        }

        public DataTable GetSupplierChemicalPriceProperty(CasRequestToService request, string language)
        {
            // The property type is fixed to "b" here, unlike GetProductProperty where the caller
            // chooses it.
            return this._supplierChemicalPriceRepository.GetProductPropertyByCas(request.Cas, "b");
        }

        /// <summary>
        /// 按产品英文名、CAS号或IUPAC名取CBNumber
        /// </summary>
        public string GetProductCBNumberByName(string name)
        {
            return this._supplierChemicalPriceRepository.GetProductCBNumberByName(name);
        }

        /// <summary>
        /// 供应商产品价格（PriceType F）
        /// </summary>
        public IList<SupplierChemicalPriceViewModel> GetFreeProductPrice(string cbnumber)
        {
            // Same mapping as the reagent list, with the fixed "F" type and no paging.
            return ToViewModels(this._supplierChemicalPriceRepository.GetProductPrices(cbnumber, "F"));
        }

        public IList<SupplierChemicalPriceViewModel> GetProductReagentPrice(string cbnumber, int page, int pageSize)
        {
            // Page is 1-based: page 2 with size 10 skips 10 rows.
            return ToViewModels(this._supplierChemicalPriceRepository.GetProductReagentPrice(cbnumber, "R", (page - 1) * pageSize, pageSize));
        }

        public DataTable GetProductProperty(string cbnumber, string type)
        {
            return this._supplierChemicalPriceRepository.GetProductProperty(cbnumber, type);
        }

        public DataTable GetRelatedProduct(string cbnumber)
        {
            return this._supplierChemicalPriceRepository.GetRelatedProduct(cbnumber);
        }

        public DataTable GetProductSuppliersByCBNumberNoTelFax(string cbnumber, string ip)
        {
            return this._supplierChemicalPriceRepository.GetProductSuppliersByCBNumber(cbnumber);
        }

        public DataTable GetProductRelatedProduct(string cbnumber)
        {
            return this._supplierChemicalPriceRepository.GetProductRelatedProduct(cbnumber);
        }

        public string GetProductDescriptionInfo(string cbnumber, string language, string ip)
        {
            // The description comes back as a single string for the requested language.
            return this._supplierChemicalPriceRepository.GetProductDescriptionInfo(cbnumber, language);
        }

        public DataTable GetStandSymbolProduct(string cbnumber, string type)
        {
            // Makes the same repository call as GetProductProperty, so the two differ only in
            // name.
            return this._supplierChemicalPriceRepository.GetProductProperty(cbnumber, type);
        }

        private static IList<SupplierChemicalPriceViewModel> ToViewModels(DataTable dt)
        {
            IList<SupplierChemicalPriceViewModel> list = new List<SupplierChemicalPriceViewModel>();
            // Each row gives one model; CBNumber fills both Id and CBNumber, and ProdName fills
            // both ProductName and ProdName, so views can use either name. Every field is read as
            // a string, including Price, UpdateTime and RecordCount.
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new SupplierChemicalPriceViewModel
                {
                    PriceId = Utils.Utils.GetString(row, "ID"),
                    Id = Utils.Utils.GetString(row, "CBNumber"),
                    ProductName = Utils.Utils.GetString(row, "ProdName"),
                    CBNumber = Utils.Utils.GetString(row, "CBNumber"),
                    ProdName = Utils.Utils.GetString(row, "ProdName"),
                    Cas = Utils.Utils.GetString(row, "CAS"),
                    SupplierName = Utils.Utils.GetString(row, "SupplierName"),
                    Purity = Utils.Utils.GetString(row, "Purity"),
                    Package = Utils.Utils.GetString(row, "Package"),
                    Price = Utils.Utils.GetString(row, "Price"),
                    UpdateTime = Utils.Utils.GetString(row, "UpdateTime"),
                    KeyWordsToREWriteUrl = Utils.Utils.GetString(row, "KeyWords"),
                    RecordCount = Utils.Utils.GetString(row, "RecordCount")
                });
            }
            return list;
        }
    }
}
