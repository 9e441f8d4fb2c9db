/*
 * Looks up chemical spectrum rows through the repository and maps each DataTable row to a
 * ChemicalSpectrumViewModel. A lookup goes either by a composite id split into CAS and spectrum
 * type, or by a chemical id for related spectra. Both paths share ToSpectrums, so the ids it
 * builds have the same form that GetChemicalSpectrums parses.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalSpectrumService : IChemicalSpectrumService
    {
        private readonly IChemicalSpectrumModelRepository _chemicalSpectrumModelRepository;

        public ChemicalSpectrumService(IChemicalSpectrumModelRepository chemicalSpectrumModelRepository)
        {
            this._chemicalSpectrumModelRepository = chemicalSpectrumModelRepository;
        }

        /// <summary>
        /// id 为 {CAS}_{图谱类型}
        /// </summary>
        public ChemicalSpectrumViewModel GetChemicalSpectrums(ChemicalSpectrumRequestToService request, string language)
        {
            // Only the first underscore splits, so later underscores stay in the type part:
            // "A_B_C" gives CAS "A" and type "B_C". An id with no underscore yields one part and
            // returns null without querying.
            string[] parts = request.Id.Split(new[] { '_' }, 2);
            if (parts.Length < 2) return null;
            return ToSpectrums(this._chemicalSpectrumModelRepository.GetSpectrums(parts[0], parts[1], null, language)).FirstOrDefault();
        }

        public IList<ChemicalSpectrumViewModel> GetRelatedChemicalSpectrums(ChemicalIdRequestToService request, string language)
        {
            return ToSpectrums(this._chemicalSpectrumModelRepository.GetSpectrums(null, null, request.Id, language));
        }

        private static IList<ChemicalSpectrumViewModel> ToSpectrums(DataTable dt)
        {
            // Id is rebuilt as CAS, underscore and SpectrumType, the same form
            // GetChemicalSpectrums splits. A DBNull value concatenates as empty text through
            // DBNull.ToString.
            return dt.Rows.Cast<DataRow>().Select(r => new ChemicalSpectrumViewModel
            {
                Id = r["CAS"] + "_" + r["SpectrumType"],
                ChemicalId = r["CBNumber"].ToString(),
                Name = r["Name"].ToString(),
                Cas = r["CAS"].ToString(),
                SpectrumType = r["SpectrumType"].ToString(),
                ImageUrl = r["ImageUrl"].ToString()
            }).ToList();
        }
    }
}
