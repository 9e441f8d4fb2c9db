/*
 * Fetches a drug manual entry by name key from the repository, passing a flag of 0 for the current
 * manual or 1 for the 2005 lookup, and maps the first matching row to a view model. The name-only
 * method reuses the same lookup and reduces it to a string.
 */
using System.Data;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalDrugsManualService : IChemicalDrugsManualService
    {
        private readonly IChemicalDrugsManualRepository _chemicalDrugsManualRepository;

        public ChemicalDrugsManualService(IChemicalDrugsManualRepository chemicalDrugsManualRepository)
        {
            this._chemicalDrugsManualRepository = chemicalDrugsManualRepository;
        }

        public ChemicalDrugsManualViewModel GetChemicalDrugsManual(ChemicalNameRequestToService request, string language)
        {
            return Get(request.Id, 0);
        }

        public string GetChemicalDrugsManualName(ChemicalNameRequestToService request, string language)
        {
            ChemicalDrugsManualViewModel manual = Get(request.Id, 0);
            // A missing entry yields an empty string instead of null, so callers can output the
            // result directly.
            return manual == null ? "" : manual.Name;
        }

        public ChemicalDrugsManualViewModel GetChemicalDrugsManualFrom2005(ChemicalNameRequestToService request, string language)
        {
            return Get(request.Id, 1);
        }

        /// <summary>
        /// Only the first row is mapped, and no rows gives null. The model's Id echoes the row's
        /// NameKey and its Name comes from ProdName.
        /// </summary>
        private ChemicalDrugsManualViewModel Get(string nameKey, int is2005)
        {
            DataTable dt = this._chemicalDrugsManualRepository.GetChemicalDrugsManual(nameKey, is2005);
            if (dt.Rows.Count == 0) return null;
            DataRow r = dt.Rows[0];
            return new ChemicalDrugsManualViewModel { Id = r["NameKey"].ToString(), CBNumber = r["CBNumber"].ToString(), Name = r["ProdName"].ToString(), Content = r["Content"].ToString() };
        }
    }
}
