using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Transaction;

namespace Com.ZenmeTro.Service.Services
{
    public class DeliveryCompanyService : IDeliveryCompanyService
    {
        private readonly IDeliveryCompanyRepository _deliveryCompanyRepository;

        public DeliveryCompanyService(IDeliveryCompanyRepository deliveryCompanyRepository)
        {
            this._deliveryCompanyRepository = deliveryCompanyRepository;
        }
    }
}
