/*
 * Maps chemical quote rows from the quote repository into view models, returning either every
 * quote for a chemical or a single quote by id, through one shared row converter.
 */
using System.Data;
using System.Collections.Generic;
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
            IList<ChemicalQuoteViewModel> list = new List<ChemicalQuoteViewModel>();
            // Rows are mapped in the order the repository returns them, and no rows gives an empty
            // list.
            foreach (DataRow row in this._chemicalQuoteRepository.GetChemicalQuotes(request.Id).Rows)
            {
                list.Add(ToViewModel(row));
            }
            return list;
        }

        public ChemicalQuoteViewModel GetChemicalQuote(string language, ChemicalQuoteIdRequestToService request)
        {
            DataTable dt = this._chemicalQuoteRepository.GetChemicalQuote(request.Id);
            // Null when the quote id is not found; only the first row is used.
            return dt.Rows.Count == 0 ? null : ToViewModel(dt.Rows[0]);
        }

        /// <summary>
        /// ID must be a non-null number; the other fields, Price and InputTime included, stay as
        /// strings read through the Utils helper.
        /// </summary>
        private static ChemicalQuoteViewModel ToViewModel(DataRow row)
        {
            return new ChemicalQuoteViewModel
            {
                Id = System.Convert.ToInt32(row["ID"]),
                ChemicalId = Utils.Utils.GetString(row, "CBNumber"),
                ProductName = Utils.Utils.GetString(row, "ProdName"),
                Purity = Utils.Utils.GetString(row, "Purity"),
                Price = Utils.Utils.GetString(row, "Price"),
                Unit = Utils.Utils.GetString(row, "Unit"),
                SupplierName = Utils.Utils.GetString(row, "SupplierName"),
                Content = Utils.Utils.GetString(row, "Content"),
                InputTime = Utils.Utils.GetString(row, "InputTime")
            };
        }
    }
}
