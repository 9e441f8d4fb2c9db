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
    public class ChemicalService : IChemicalService
    {
        private readonly IChemicalRepository _chemicalRepository;

        public ChemicalService(IChemicalRepository chemicalRepository)
        {
            this._chemicalRepository = chemicalRepository;
        }

        public IList<ChemicalForNewViewModel> GetNewChemicals(string language, PagerSetting pager)
        {
            throw new NotImplementedException();
        }

        public DataTable GetInquiryList()
        {
            throw new NotImplementedException();
        }

        public DataSet ImageProduct_Globa(int page, int pageSize)
        {
            throw new NotImplementedException();
        }
    }
}
