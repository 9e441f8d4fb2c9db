/*
 * Maps invoice billing-info rows from the repository's DataTables into InvoiceViewModel objects
 * and passes writes back to the repository. Reads go through ToViewModel, which reads fixed column
 * names. Writes pass the view model's fields as separate arguments. When the model's Default flag
 * is set, Change and Save make a second SetDefault call, so default status is applied after the
 * row is written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Member.Member;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class InvoiceService : IInvoiceService
    {
        private readonly IInvoiceRepository _invoiceRepository;

        public InvoiceService(IInvoiceRepository invoiceRepository)
        {
            this._invoiceRepository = invoiceRepository;
        }

        public IList<InvoiceViewModel> Get(string userName)
        {
            return this._invoiceRepository.Get(userName).Rows.Cast<DataRow>().Select(ToViewModel).ToList();
        }

        public InvoiceViewModel GetByPurchaseHelperBillingInfoID(long id, string userName)
        {
            // Returns null when the table has no rows. When several rows come back, only the first
            // is mapped.
            return this._invoiceRepository.GetByPurchaseHelperBillingInfoID(id, userName).Rows.Cast<DataRow>().Select(ToViewModel).FirstOrDefault();
        }

        public void SetDefault(long id, string userName)
        {
            this._invoiceRepository.SetDefault(id, userName);
        }

        public void Remove(long id, string userName)
        {
            this._invoiceRepository.Remove(id, userName);
        }

        public void Change(InvoiceViewModel info)
        {
            // Default is not among the Change arguments. It is acted on only through the
            // SetDefault call below when true, and nothing is called when it is false.
            this._invoiceRepository.Change(info.PurchaseHelperBillingInfoID, info.Owner, info.BillingType, info.CompanyName, info.TaxNumber, info.RegisteredAddress, info.RegisteredPhone, info.BankName, info.BankAccount);
            if (info.Default)
            {
                this._invoiceRepository.SetDefault(info.PurchaseHelperBillingInfoID, info.Owner);
            }
        }

        public void Save(InvoiceViewModel info)
        {
            // The ID returned by Save is written back into info before SetDefault uses it, so the
            // caller's object ends up carrying the stored ID. Default is passed to Save, and
            // SetDefault is still called when it is true.
            info.PurchaseHelperBillingInfoID = this._invoiceRepository.Save(info.Owner, info.BillingType, info.CompanyName, info.TaxNumber, info.RegisteredAddress, info.RegisteredPhone, info.BankName, info.BankAccount, info.Default);
            if (info.Default)
            {
                this._invoiceRepository.SetDefault(info.PurchaseHelperBillingInfoID, info.Owner);
            }
        }

        private static InvoiceViewModel ToViewModel(DataRow row)
        {
            // The ToString calls turn a DBNull into an empty string. The Convert calls for the ID,
            // BillingType and IsDefault throw on DBNull.
            return new InvoiceViewModel(row["CompanyName"].ToString(), row["Owner"].ToString())
            {
                PurchaseHelperBillingInfoID = Convert.ToInt64(row["PurchaseHelperBillingInfoID"]),
                BillingType = Convert.ToInt32(row["BillingType"]),
                TaxNumber = row["TaxNumber"].ToString(),
                RegisteredAddress = row["RegisteredAddress"].ToString(),
                RegisteredPhone = row["RegisteredPhone"].ToString(),
                BankName = row["BankName"].ToString(),
                BankAccount = row["BankAccount"].ToString(),
                Default = Convert.ToBoolean(row["IsDefault"])
            };
        }
    }
}
