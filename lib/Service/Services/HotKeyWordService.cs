/*
 * Returns the hot keywords for a language as HotKeyWordViewModel items, one per repository row, in
 * the order the repository returns them.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class HotKeyWordService : IHotKeyWordService
    {
        private readonly IHotKeyWordRepository _hotKeyWordRepository;

        public HotKeyWordService(IHotKeyWordRepository hotKeyWordRepository)
        {
            this._hotKeyWordRepository = hotKeyWordRepository;
        }

        public IList<HotKeyWordViewModel> GetHotKeyWordViewModels(string language)
        {
            // Only the KeyWord column is read; a DBNull value becomes an empty string through
            // DBNull.ToString.
            return this._hotKeyWordRepository.GetHotKeyWords(language).Rows.Cast<DataRow>()
                .Select(r => new HotKeyWordViewModel { KeyWord = r["KeyWord"].ToString() }).ToList();
        }
    }
}
