using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System;
using Com.ZenmeTro.EnterPrise.BasicInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class SupplierService : ISupplierService
    {
        private readonly ISupplierModelRepository _supplierModelRepository;

        public SupplierService(ISupplierModelRepository supplierModelRepository)
        {
            this._supplierModelRepository = supplierModelRepository;
        }
    


        /// <summary>
        /// 供应该化学品的供应商（zh-cn 取中文名称与网址）
        /// </summary>
        public IList<SupplierViewModel> GetSuppliersFrom(ChemicalIdAndProviceIdRequestToService request, string language)
        {
            bool zh = language == "zh-cn";
            return this._supplierModelRepository.GetSuppliersOfProduct(request.ChemicalId, request.ProviceId).Rows.Cast<DataRow>().Select(r => new SupplierViewModel
            {
                CBSID = r["CBSID"].ToString(),
                Name = r[zh ? "SupplierCName" : "SupplierEName"].ToString(),
                Nationality = r[zh ? "SCNationality" : "SNationality"].ToString(),
                Tel = r["Tel"].ToString(),
                Fax = r["Fax"].ToString(),
                Email = r["Email"].ToString(),
                Url = r[zh ? "URLCN" : "URL"].ToString()
            }).ToList();
        }

        public IList<SupplierViewModel> GetSuppliers(ChemicalIdAndProviceIdRequestToService request, string language)
        {
            return GetSuppliersFrom(request, language);
        }

        public SupplierViewModel GetSupplier(SupplierIdRequestToService request, string language)
        {
            throw new NotImplementedException();
        }
}
}
