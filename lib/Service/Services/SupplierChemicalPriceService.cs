using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Service.Interfaces;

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
        /// 按 CAS 号的试剂价格
        /// </summary>
        public IList<SupplierChemicalPriceViewModel> GetSupplierChemicalPrices(CasRequestToService request, string language)
        {
            return this._supplierChemicalPriceRepository.GetSupplierChemicalPrices(request.Cas).Rows.Cast<DataRow>().Select(r => new SupplierChemicalPriceViewModel
            {
                Id = r["CBNumber"].ToString(),
                CBNumber = r["CBNumber"].ToString(),
                ProdName = r["ProdName"].ToString(),
                Purity = r["Purity"].ToString(),
                Package = r["Package"].ToString(),
                Price = r["Price"].ToString(),
                SupplierName = r[language == "zh-cn" ? "SupplierCName" : "SupplierEName"].ToString(),
                UpdateTime = Convert.ToDateTime(r["UpdateTime"]).ToString("yyyy-MM-dd")
            }).ToList();
        }
}
}
