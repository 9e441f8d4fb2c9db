using System.Collections.Generic;
using System.Data;
using System;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Infrastructure.Utility;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Service.Messages;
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
            throw new NotImplementedException();
        }
    }
}
