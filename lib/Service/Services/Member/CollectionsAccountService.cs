/*
 * Reads and writes a member's collections accounts through the repository. GetAccounts turns each
 * row into a CollectionsAccountViewModel with its ID and default flag. SaveCollectionsAccount adds
 * a row and stores the returned ID in the model. If Default is set, it then makes that ID the
 * default with a second repository call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class CollectionsAccountService : ICollectionsAccountService
    {
        private readonly ICollectionsAccountRepository _collectionsAccountRepository;

        public CollectionsAccountService(ICollectionsAccountRepository collectionsAccountRepository)
        {
            this._collectionsAccountRepository = collectionsAccountRepository;
        }

        public IList<CollectionsAccountViewModel> GetAccounts(string userName)
        {
            // The ID is read from PurchaseHelperCollectionsAccountID and narrowed to int. A DBNull
            // in that column or in IsDefault throws.
            return this._collectionsAccountRepository.GetAccounts(userName).Rows.Cast<DataRow>()
                .Select(row => new CollectionsAccountViewModel(row["BankName"].ToString(), row["RegistrationName"].ToString(), row["BankAccountNo"].ToString(), row["Owner"].ToString())
                {
                    Id = Convert.ToInt32(row["PurchaseHelperCollectionsAccountID"]),
                    Default = Convert.ToBoolean(row["IsDefault"])
                }).ToList();
        }

        public void ChangeDefault(int id, string userName)
        {
            this._collectionsAccountRepository.ChangeDefault(id, userName);
        }

        public void SaveCollectionsAccount(CollectionsAccountViewModel info)
        {
            // Add returns the new ID, which must be stored before ChangeDefault runs because that
            // call is keyed on it. Default itself is not passed to Add.
            info.Id = this._collectionsAccountRepository.Add(info.Owner, info.BankName, info.RegistrationName, info.BankAccountNo);
            if (info.Default)
            {
                this._collectionsAccountRepository.ChangeDefault(info.Id, info.Owner);
            }
        }
    }
}
