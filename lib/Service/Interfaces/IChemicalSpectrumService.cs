/*
 * Declares spectrum reads, both taking a language string: a ChemicalSpectrumRequestToService
 * yields one ChemicalSpectrumViewModel, while a ChemicalIdRequestToService yields a related list.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalSpectrumService
    {
        ChemicalSpectrumViewModel GetChemicalSpectrums(ChemicalSpectrumRequestToService request, string language);
        IList<ChemicalSpectrumViewModel> GetRelatedChemicalSpectrums(ChemicalIdRequestToService request, string language);
    }
}
