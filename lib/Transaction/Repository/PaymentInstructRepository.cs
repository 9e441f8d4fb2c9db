using System;
using System.Collections.Generic;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Transaction.FI;

namespace Com.ZenmeTro.Transaction.Repository
{
    public class PaymentInstructRepository : IPaymentInstructRepository
    {
        public IList<ExceptionInvoice> GetInvoiceManager(string field, string value, PagerSetting pager) { throw new NotImplementedException(); }
        public object GetAlreadyRelationSaleOrderDetails(long id) { throw new NotImplementedException(); }
        public object GetAlreadyAndCancelRelationSaleOrderDetails(long id) { throw new NotImplementedException(); }
    }
}
