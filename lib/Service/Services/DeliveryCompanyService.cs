/*
 * Lists delivery companies, mapping each repository row's DeliveryCompanyID and Name into a
 * DeliveryCompanyViewModel.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Transaction;

namespace Com.ZenmeTro.Service.Services
{
    public class DeliveryCompanyService : IDeliveryCompanyService
    {
        private readonly IDeliveryCompanyRepository _deliveryCompanyRepository;

        public DeliveryCompanyService(IDeliveryCompanyRepository deliveryCompanyRepository)
        {
            this._deliveryCompanyRepository = deliveryCompanyRepository;
        }

        public IList<DeliveryCompanyViewModel> GetDeliveryCompanys()
        {
            // ToList materializes the rows immediately, so callers get a fixed list rather than a
            // deferred query over the DataTable. A DBNull id throws in Convert.ToInt32.
            return this._deliveryCompanyRepository.GetDeliveryCompanys().Rows.Cast<DataRow>()
                .Select(o => new DeliveryCompanyViewModel { Id = Convert.ToInt32(o["DeliveryCompanyID"]), Name = o["Name"].ToString() }).ToList();
        }
    }
}
