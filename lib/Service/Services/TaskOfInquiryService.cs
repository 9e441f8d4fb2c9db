using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class TaskOfInquiryService : ITaskOfInquiryService
    {
        private readonly IInquiryManagerRepository _inquiryManagerRepository;
        private readonly ITaskOfInquiryContractRepository _taskOfInquiryContractRepository;
        private readonly IQuotationContractOfInquiryTaskRepository _quotationContractOfInquiryTaskRepository;

        public TaskOfInquiryService(IInquiryManagerRepository inquiryManagerRepository, ITaskOfInquiryContractRepository taskOfInquiryContractRepository, IQuotationContractOfInquiryTaskRepository quotationContractOfInquiryTaskRepository)
        {
            this._inquiryManagerRepository = inquiryManagerRepository;
            this._taskOfInquiryContractRepository = taskOfInquiryContractRepository;
            this._quotationContractOfInquiryTaskRepository = quotationContractOfInquiryTaskRepository;
        }
    }
}
