/*
 * Declares two GetChemicalQuote overloads, both with language first: a chemical id request returns
 * a list, while a quote id request returns one ChemicalQuoteViewModel.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IChemicalQuoteService
    {
        IList<ChemicalQuoteViewModel> GetChemicalQuote(string language, ChemicalIdRequestToService request);
        ChemicalQuoteViewModel GetChemicalQuote(string language, ChemicalQuoteIdRequestToService request);
    }
}
