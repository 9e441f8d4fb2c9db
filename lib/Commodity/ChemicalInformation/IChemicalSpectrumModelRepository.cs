/*
 * Looks up spectra by cas, spectrumType, cbNumber and language.
 */
using System.Data;

namespace Com.ZenmeTro.Commodity.ChemicalInformation
{
    public interface IChemicalSpectrumModelRepository
    {
        DataTable GetSpectrums(string cas, string spectrumType, string cbNumber, string language);
    }
}
