using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class CasIndexService : ICasIndexService
    {
        private readonly ICasIndexRepository _casIndexRepository;

        public CasIndexService(ICasIndexRepository casIndexRepository)
        {
            this._casIndexRepository = casIndexRepository;
        }
    


        public System.Data.DataTable GetCasIndexs()
        {
            throw new System.NotImplementedException();
        }

        public System.Data.DataTable GetSupplierIndexsOld()
        {
            throw new System.NotImplementedException();
        }
}
}
