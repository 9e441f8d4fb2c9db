using System.Collections.Generic;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IInquiryService
    {
        IList<InquiryEnterViewModel> GetInquiryEnterPrises(InquiryEnterRequestToService request, string language);
        IEnumerable<InquiryContentViewModel> GetInquiryContent(IList<InquiryContentRequestToService> requests, string language);
    }
}
