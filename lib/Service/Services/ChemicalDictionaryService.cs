/*
 * Looks up a chemical dictionary entry, or its group of related entries, by id through the
 * dictionary repository, and maps the rows with one shared converter. The single-entry lookup
 * reuses the list converter and keeps only the first item.
 */
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Data;
using System.Collections.Generic;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalDictionaryService : IChemicalDictionaryService
    {
        private readonly IChemicalDictionaryModelRepository _chemicalDictionaryModelRepository;

        public ChemicalDictionaryService(IChemicalDictionaryModelRepository chemicalDictionaryModelRepository)
        {
            this._chemicalDictionaryModelRepository = chemicalDictionaryModelRepository;
        }

        public ChemicalDictionaryViewModel GetChemicalDictionary(IdentityRequestToChemicalDictionary request, string language)
        {
            IList<ChemicalDictionaryViewModel> list = ToViewModels(this._chemicalDictionaryModelRepository.GetChemicalDictionary(request.Id));
            // An empty result gives null rather than an empty model, and any rows after the first
            // are dropped.
            return list.Count == 0 ? null : list[0];
        }

        /// <summary>
        /// 同类词条
        /// </summary>
        public IList<ChemicalDictionaryViewModel> GetChemicalDictionarys(IdentityRequestToChemicalDictionary request, string language)
        {
            return ToViewModels(this._chemicalDictionaryModelRepository.GetChemicalDictionarys(request.Id));
        }

        /// <summary>
        /// ID is converted directly, so a null ID throws; the text fields are read by column name
        /// through Utils.Utils.GetString. Rows keep the order the repository returns.
        /// </summary>
        private static IList<ChemicalDictionaryViewModel> ToViewModels(DataTable dt)
        {
            IList<ChemicalDictionaryViewModel> list = new List<ChemicalDictionaryViewModel>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new ChemicalDictionaryViewModel
                {
                    Id = System.Convert.ToInt32(row["ID"]),
                    Name = Utils.Utils.GetString(row, "Name"),
                    EnglishName = Utils.Utils.GetString(row, "EnglishName"),
                    Cas = Utils.Utils.GetString(row, "CAS"),
                    Category = Utils.Utils.GetString(row, "Category"),
                    Content = Utils.Utils.GetString(row, "Content")
                });
            }
            return list;
        }
    }
}
