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

        public string GetSupplierUrlForPriceReagent(string id)
        {
            return this._supplierModelRepository.GetSupplierUrlForPriceReagent(id);
        }
    }
}
