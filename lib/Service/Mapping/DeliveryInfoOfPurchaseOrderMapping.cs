/*
 * Copies a delivery-info view model into a DeliveryInfoOfPurchaseOrder entity, flattening Unit,
 * DeliveryType and Company to their ids and parsing the date text.
 */
using System;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Transaction.Purchase;

namespace Com.ZenmeTro.Service.Mapping
{
    public static class DeliveryInfoOfPurchaseOrderMapping
    {
        public static DeliveryInfoOfPurchaseOrder ConvertToDeliveryInfoOfPurchaseOrder(DeliveryInfoOfPurchaseOrderViewModel viewModel)
        {
            return new DeliveryInfoOfPurchaseOrder
            {
                ItemId = viewModel.ItemId,
                DateOfDelivery = DateTime.Parse(viewModel.DateOfDelivery),
                DeliverNumber = viewModel.DeliverNumber,
                UnitId = viewModel.Unit.Id,
                DeliveryTypeId = viewModel.DeliveryType.Id,
                CompanyId = viewModel.Company == null ? (int?)null : viewModel.Company.Id,
                NumberOfDelivery = viewModel.NumberOfDelivery,
                Remark = viewModel.Remark
            };
        }
    }
}
