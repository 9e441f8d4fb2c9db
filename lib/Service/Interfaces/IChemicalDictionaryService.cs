/*
 * Declares two dictionary lookups, each taking an IdentityRequestToChemicalDictionary and a
 * language string; one returns a single ChemicalDictionaryViewModel and the other a list.
 */
using System.Collections.Generic;
using System.Data;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalDictionaryService
    {
        ChemicalDictionaryViewModel GetChemicalDictionary(IdentityRequestToChemicalDictionary request, string language);
        IList<ChemicalDictionaryViewModel> GetChemicalDictionarys(IdentityRequestToChemicalDictionary request, string language);
    }
}
