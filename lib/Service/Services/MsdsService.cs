using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Messages;
using System.Data;
using System.Collections.Generic;
using Com.ZenmeTro.Commodity.ChemicalInformation;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class MsdsService : IMsdsService
    {
        private readonly IMsdsRepository _msdsRepository;

        public MsdsService(IMsdsRepository msdsRepository)
        {
            this._msdsRepository = msdsRepository;
        }

        public IList<GHSViewModel> GetGHS(ChemicalIdRequestToService request, string language, string ip)
        {
            IList<GHSViewModel> list = new List<GHSViewModel>();
            foreach (DataRow row in this._msdsRepository.GetGHS(request.Id).Rows)
            {
                list.Add(new GHSViewModel { Symbol = Utils.Utils.GetString(row, "Symbol"), SignalWord = Utils.Utils.GetString(row, "SignalWord") });
            }
            return list;
        }

        /// <summary>
        /// type为HCode（危险说明）或PCode（防范说明）
        /// </summary>
        public IList<GHSPHCodeViewModel> GetGHSPHCode(ChemicalIdRequestToService request, string language, string ip, string type)
        {
            IList<GHSPHCodeViewModel> list = new List<GHSPHCodeViewModel>();
            foreach (DataRow row in this._msdsRepository.GetGHSPHCode(request.Id, type).Rows)
            {
                list.Add(new GHSPHCodeViewModel { Code = Utils.Utils.GetString(row, "Code"), Statement = Utils.Utils.GetString(row, "Statement") });
            }
            return list;
        }
    }
}
