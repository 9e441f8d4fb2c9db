using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.EnterPrise.BasicInformation;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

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
            return this._supplierModelRepository.GetSuppliers(request.ChemicalId, request.ProviceId).Rows.Cast<DataRow>()
                .Select(r => ToSupplier(r, language)).ToList();
        }

        public SupplierViewModel GetSupplier(SupplierIdRequestToService request, string language)
        {
            DataTable dt = this._supplierModelRepository.GetSupplier(request.Id);
            return dt.Rows.Count > 0 ? ToSupplier(dt.Rows[0], language) : null;
        }

        /// <summary>
        /// 供应商行 → 视图模型, 中文取 SupplierCName/SCNationality
        /// </summary>
        internal static SupplierViewModel ToSupplier(DataRow row, string language)
        {
            bool zh = language == "zh-cn";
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
    }
}
