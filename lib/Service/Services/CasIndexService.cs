/*
 * Reads index listings from the CAS index repository and maps each row to an id and name view
 * model. All three public methods go through one private mapper and differ only in the type code:
 * the CAS list and the old supplier list both request "C", and the current supplier list requests
 * "S".
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class CasIndexService : ICasIndexService
    {
        private readonly ICasIndexRepository _casIndexRepository;

        public CasIndexService(ICasIndexRepository casIndexRepository)
        {
            this._casIndexRepository = casIndexRepository;
        }

        public IList<CasIndexViewModel> GetCasIndexs()
        {
            return GetIndexs("C");
        }

        public IList<CasIndexViewModel> GetSupplierIndexsOld()
        {
            return GetIndexs("C");
        }

        public IList<CasIndexViewModel> GetSupplierIndexs()
        {
            return GetIndexs("S");
        }

        /// <summary>
        /// Each row needs an IndexID that is boxed as an int, because the direct cast throws for
        /// DBNull or for another numeric type such as long.
        /// </summary>
        private IList<CasIndexViewModel> GetIndexs(string type)
        {
            return this._casIndexRepository.GetIndexs(type).Rows.Cast<DataRow>()
                .Select(r => new CasIndexViewModel { Id = (int)r["IndexID"], Name = r["IndexName"].ToString() }).ToList();
        }
    }
}
