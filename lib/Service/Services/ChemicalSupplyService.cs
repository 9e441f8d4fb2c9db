using System.Collections.Generic;
using System.Data;
using System;
using Com.ZenmeTro.Commodity.Chemicals;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
using Com.ZenmeTro.Service.ViewModels;

namespace Com.ZenmeTro.Service.Services
{
    public class ChemicalSupplyService : IChemicalSupplyService
    {
        private readonly IChemicalSupplyRepository _chemicalSupplyRepository;

        public ChemicalSupplyService(IChemicalSupplyRepository chemicalSupplyRepository)
        {
            this._chemicalSupplyRepository = chemicalSupplyRepository;
        }

        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(string language, PagerSetting pager)
        {
            throw new NotImplementedException();
        }
    }
}
