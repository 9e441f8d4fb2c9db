/*
 * A partial MVC controller takes four service interfaces through its constructor and keeps them in
 * read-only fields, so its action methods can share them.
 */
using Com.ZenmeTro.M.WebStore.WebBase;
using Com.ZenmeTro.Service.Interfaces;
using System.Web.Mvc;
using Com.ZenmeTro.Model.Enums;
using Com.ZenmeTro.Message.Enums;
using Com.ZenmeTro.M.Model;
using Com.ZenmeTro.Framework.Validation;
using Com.ZenmeTro.Utils;

namespace Com.ZenmeTro.M.WebStore.Controllers
{
    [HandleError]
    [NoOverWriteAttibute]
    public partial class SupplierController : BaseController
    {
        private readonly ISupplierService _supplierService;
        private readonly IChemicalService _chemicalService;
        private readonly IInquiryService _inquiryService;
        private readonly IChemialCatalogService _chemialCatalogService;
        /// <summary>
        /// Stores each argument in its matching field without checks. Because the fields are
        /// readonly, these references stay fixed for the controller's lifetime.
        /// </summary>
        public SupplierController(ISupplierService supplierService, IChemicalService chemicalService, IInquiryService inquiryService, IChemialCatalogService chemialCatalogService)
        {
            _supplierService = supplierService;
            _chemicalService = chemicalService;
            _inquiryService = inquiryService;
            _chemialCatalogService = chemialCatalogService;
        }
    }
}
