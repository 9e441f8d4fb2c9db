/*
 * Declares drugs manual lookups keyed by a ChemicalNameRequestToService and a language string,
 * returning either a ChemicalDrugsManualViewModel or only a name string;
 * GetChemicalDrugsManualFrom2005 has the same signature as GetChemicalDrugsManual.
 */
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalDrugsManualService
    {
        ChemicalDrugsManualViewModel GetChemicalDrugsManual(ChemicalNameRequestToService request, string language);
        string GetChemicalDrugsManualName(ChemicalNameRequestToService request, string language);
        ChemicalDrugsManualViewModel GetChemicalDrugsManualFrom2005(ChemicalNameRequestToService request, string language);
    }
}
