/*
 * Lists the delivery ways used by inquiries, building each DelieryWayOfInquiryViewModel from a
 * repository row's id and name columns.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Inquiry.Inquiry;
using Com.ZenmeTro.Service.Interfaces;

namespace Com.ZenmeTro.Service.Services
{
    public class DelieryWayOfInquiryService : IDelieryWayOfInquiryService
    {
        private readonly IDelieryWayRepository _delieryWayRepository;

        public DelieryWayOfInquiryService(IDelieryWayRepository delieryWayRepository)
        {
            this._delieryWayRepository = delieryWayRepository;
        }

        public IList<DelieryWayOfInquiryViewModel> GetDelieryWays()
        {
            // Convert.ToInt32 throws on a DBNull id, so every row must carry
            // DelieryWayOfInquiryID. ToList materializes the list before it is returned.
            return this._delieryWayRepository.GetDelieryWays().Rows.Cast<DataRow>()
                .Select(o => new DelieryWayOfInquiryViewModel(Convert.ToInt32(o["DelieryWayOfInquiryID"]), o["Name"].ToString())).ToList();
        }
    }
}
