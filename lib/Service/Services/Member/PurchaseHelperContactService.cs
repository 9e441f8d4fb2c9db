using Com.ZenmeTro.Member;
using Com.ZenmeTro.Service.Member;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services.Member
{
    public class PurchaseHelperContactService : IPurchaseHelperContactService
    {
        private readonly IPurchaseHelperContactRepository _purchaseHelperContactRepository;

        public PurchaseHelperContactService(IPurchaseHelperContactRepository purchaseHelperContactRepository)
        {
            this._purchaseHelperContactRepository = purchaseHelperContactRepository;
        }

        public PurchaseHelperContactViewModel Get(string userName)
        {
            PurchaseHelperContact contact = this._purchaseHelperContactRepository.Get(userName);
            if (contact == null)
            {
                return null;
            }
            return new PurchaseHelperContactViewModel
            {
                CompanyName = contact.CompanyName,
                Contact = contact.Contact,
                Mobile = contact.Mobile,
                QQ = contact.QQ,
                Email = contact.Email,
                Owner = contact.Owner
            };
        }

        public void Save(PurchaseHelperContactViewModel contact)
        {
            PurchaseHelperContact entity = new PurchaseHelperContact(contact.CompanyName, contact.Contact, contact.Mobile, contact.Owner)
            {
                QQ = contact.QQ,
                Email = contact.Email
            };
            if (this._purchaseHelperContactRepository.Get(contact.Owner) == null)
            {
                this._purchaseHelperContactRepository.Add(entity);
            }
            else
            {
                this._purchaseHelperContactRepository.Update(entity);
            }
        }
    }
}
