using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class InquiryService : IInquiryService
    {
        private readonly IInquiryRepository _inquiryRepository;
        private readonly IPackAgeUnitOfInquiryProductRepository _packAgeUnitOfInquiryProductRepository;

        public InquiryService(IInquiryRepository inquiryRepository, IPackAgeUnitOfInquiryProductRepository packAgeUnitOfInquiryProductRepository)
        {
            this._inquiryRepository = inquiryRepository;
            this._packAgeUnitOfInquiryProductRepository = packAgeUnitOfInquiryProductRepository;
        }
    }
}
