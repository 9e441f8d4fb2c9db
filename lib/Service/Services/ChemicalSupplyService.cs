/*
 * Reads chemical supply listings from the repository and turns DataTable rows into
 * ChemicalSupplyViewModel lists. Three mappers serve different result shapes. ToViewModels reads
 * columns through Utils.GetString and tolerates a missing CBSID column. ToSupplys reads product
 * columns such as ProductID and ProdEName. ToSupply reads a dated supply row directly and
 * reformats its InputTime. The paged listing also writes the total count back into the caller's
 * PagerSetting, so callers read pager.Total after the call.
 */
using System.Collections.Generic;
using System.Data;
using System;
using System.Linq;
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
            // The repository returns two tables here: table 0 holds the requested rows and table 1
            // a single cell with the total count. pager.Page is passed as the starting row, not as
            // a page number.
            DataSet ds = this._chemicalSupplyRepository.GetChemicalsForSupply(language, pager.Page, pager.PageSize);
            // Overwrites pager.Total as a side effect; this throws if table 1 has no row.
            pager.Total = System.Convert.ToInt32(ds.Tables[1].Rows[0][0]);
            return ToViewModels(ds.Tables[0]);
        }

        public ChemicalSupplyViewModel GetChemicalsForSupply(string language, ChemicalSupplyIdRequestService request)
        {
            IList<ChemicalSupplyViewModel> list = ToViewModels(this._chemicalSupplyRepository.GetChemicalSupply(request.Id));
            // Returns null rather than throwing when no supply matches the id; if several rows
            // come back, only the first is used.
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

        /// <summary>
        /// Shared by the paged, single, related and per-supplier queries. CBSID falls back to 0
        /// when the column is absent from that query's result; a present but DBNull CBSID still
        /// throws in Convert.ToInt32.
        /// </summary>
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
                    CBSID = row.Table.Columns.Contains("CBSID") ? System.Convert.ToInt32(row["CBSID"]) : 0,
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

        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalSupplierRequestToService request, string language)
        {
            return ToSupplys(this._chemicalSupplyRepository.GetSupplierProducts(request.ChemicalId, request.SupplierId));
        }

        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalCatalogIdRequestToService request, string language)
        {
            return ToSupplys(this._chemicalSupplyRepository.GetCatalogSupplierProducts(request.Id));
        }

        /// <summary>
        /// Maps product rows keyed by ProductID and ProdEName. Only id, CBNumber, CAS, name and
        /// purity are filled; every other view-model field keeps its default.
        /// </summary>
        private static IList<ChemicalSupplyViewModel> ToSupplys(DataTable dt)
        {
            return dt.Rows.Cast<DataRow>().Select(r => new ChemicalSupplyViewModel
            {
                Id = r["ProductID"].ToString(),
                CBNumber = r["CBNumber"].ToString(),
                Cas = r["CAS"].ToString(),
                ProductName = r["ProdEName"].ToString(),
                Purity = r["Purity"].ToString()
            }).ToList();
        }

        /// <summary>
        /// Unlike ToViewModels, this reads every column by indexer, so a missing column or a DBNull
        /// CBSID or InputTime throws. InputTime is reformatted with the yyyy-MM-dd pattern,
        /// dropping the time of day.
        /// </summary>
        private static ChemicalSupplyViewModel ToSupply(DataRow r)
        {
            return new ChemicalSupplyViewModel
            {
                Id = r["Id"].ToString(),
                CBNumber = r["CBNumber"].ToString(),
                ProductName = r["ProductName"].ToString(),
                Cas = r["Cas"].ToString(),
                CBSID = Convert.ToInt32(r["CBSID"]),
                SupplierName = r["SupplierName"].ToString(),
                InputTime = Convert.ToDateTime(r["InputTime"]).ToString("yyyy-MM-dd")
            };
        }

        public IList<ChemicalSupplyViewModel> GetChemicalsForSupply(ChemicalIdRequestToService request, string language)
        {
            // Each row is projected through ToSupply as a method group, and the language argument
            // is forwarded to the repository.
            return this._chemicalSupplyRepository.GetChemicalsForSupply(request.Id, language).Rows.Cast<DataRow>().Select(ToSupply).ToList();
        }
    }
}
