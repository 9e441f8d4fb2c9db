using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Transaction.FI;

namespace Com.ZenmeTro.Service.Services
{
    public class PaymentInstructService : IPaymentInstructService
    {
        private readonly IPaymentInstructRepository _paymentInstructRepository;

        public PaymentInstructService(IPaymentInstructRepository paymentInstructRepository)
        {
            this._paymentInstructRepository = paymentInstructRepository;
        }
    }
}
