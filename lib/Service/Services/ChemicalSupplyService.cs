using System.Collections.Generic;
using System.Data;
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

        /// <summary>
        /// 供应信息列表，pager.Page为起始行
        /// </summary>
        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(string language, PagerSetting pager)
        {
            DataSet ds = this._chemicalSupplyRepository.GetChemicalsForSupply(pager.Page, pager.PageSize);
            pager.Total = System.Convert.ToInt32(ds.Tables[1].Rows[0]["Total"]);
            pager.Pages = (pager.Total + pager.PageSize - 1) / pager.PageSize;
            return ToViewModels(ds.Tables[0]);
        }

        public ChemicalSupplyViewModel GetChemicalsForSupply(string language, ChemicalSupplyIdRequestService request)
        {
            IList<ChemicalSupplyViewModel> list = ToViewModels(this._chemicalSupplyRepository.GetChemicalSupply(request.Id));
            return list.Count == 0 ? null : list[0];
        }

        public IList<ChemicalSupplyViewModel> GetRelatedChemicalsForSupply(string language, ChemicalSupplyIdRequestService request)
        {
            return ToViewModels(this._chemicalSupplyRepository.GetRelatedChemicalsForSupply(request.Id));
        }

        public IList<ChemicalSupplyViewModel> GetChemicalsSupplysForSupplier(ChemicalSupplierRequestToService request, string language)
        {
            return ToViewModels(this._chemicalSupplyRepository.GetChemicalsSupplysForSupplier(request.SupplierId));
        }

        private static IList<ChemicalSupplyViewModel> ToViewModels(DataTable dt)
        {
            IList<ChemicalSupplyViewModel> list = new List<ChemicalSupplyViewModel>();
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new ChemicalSupplyViewModel
                {
                    Id = Utils.Utils.GetString(row, "ID"),
                    CBNumber = Utils.Utils.GetString(row, "CBNumber"),
                    ProductName = Utils.Utils.GetString(row, "ProdName"),
                    Cas = Utils.Utils.GetString(row, "Cas"),
                    SupplierId = Utils.Utils.GetString(row, "SupplierId"),
                    SupplierName = Utils.Utils.GetString(row, "SupplierName"),
                    Purity = Utils.Utils.GetString(row, "Purity"),
                    Package = Utils.Utils.GetString(row, "Package"),
                    Price = Utils.Utils.GetString(row, "Price"),
                    Content = Utils.Utils.GetString(row, "Content"),
                    InputTime = Utils.Utils.GetString(row, "InputTime")
                });
            }
            return list;
        }
    }
}
