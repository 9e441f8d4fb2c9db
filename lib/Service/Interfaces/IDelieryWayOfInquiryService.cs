/*
 * Declares one parameterless reader that returns a list of DelieryWayOfInquiryViewModel.
 */
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
namespace Com.ZenmeTro.Service.Interfaces
{
    public interface IDelieryWayOfInquiryService
    {
        IList<DelieryWayOfInquiryViewModel> GetDelieryWays();
    }
}
