/*
 * Service that takes an inquiry contract repository through its constructor and keeps it in a
 * read-only field, so the dependency stays fixed for the life of each instance.
 */
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class AutoAssignTaskService : IAutoAssignTaskService
    {
        private readonly IInquiryContractRepository _inquiryContractRepository;

        public AutoAssignTaskService(IInquiryContractRepository inquiryContractRepository)
        {
            this._inquiryContractRepository = inquiryContractRepository;
        }
    }
}
