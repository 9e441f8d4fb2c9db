using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class DelieryWayOfInquiryService : IDelieryWayOfInquiryService
    {
        private readonly IDelieryWayRepository _delieryWayRepository;

        public DelieryWayOfInquiryService(IDelieryWayRepository delieryWayRepository)
        {
            this._delieryWayRepository = delieryWayRepository;
        }
    }
}
