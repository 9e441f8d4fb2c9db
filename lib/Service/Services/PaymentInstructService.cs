using System;
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;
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

        public DataSet GetBankStatement(string userName, int searchType, string dateBegin, string dateEnd, string moneyBegin, string moneyEnd, string towhere, PagerSetting pager) { throw new NotImplementedException(); }
        public DataSet GetSubstitutePayment(string userName, PagerSetting pager) { throw new NotImplementedException(); }
        public DataSet GetShareUserInfo(string userName) { throw new NotImplementedException(); }
        public IList<ExceptionInvoiceViewModel> GetExceptionInvoiceByUserName(string userName, string dateBegin, string dateEnd, PagerSetting pager) { throw new NotImplementedException(); }
    }
}
