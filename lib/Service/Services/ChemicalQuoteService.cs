using System.Collections.Generic;
using System;
using Com.ZenmeTro.Commodity.ChemicalPrice;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalQuoteService : IChemicalQuoteService
    {
        private readonly IChemicalQuoteRepository _chemicalQuoteRepository;

        public ChemicalQuoteService(IChemicalQuoteRepository chemicalQuoteRepository)
        {
            this._chemicalQuoteRepository = chemicalQuoteRepository;
        }

        public IList<ChemicalQuoteViewModel> GetChemicalQuote(string language, ChemicalIdRequestToService request)
        {
            throw new NotImplementedException();
        }

        public ChemicalQuoteViewModel GetChemicalQuote(string language, ChemicalQuoteIdRequestToService request)
        {
            throw new NotImplementedException();
        }
    }
}
