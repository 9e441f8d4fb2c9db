/*
 * Lists a supplier's purchase order items awaiting or past delivery, optionally filtered by CAS
 * number or a single item id, and reads or saves the delivery records of an item. All list and
 * single-item queries go through one private GetItems, which turns the repository's DataTable into
 * view models; the public overloads only fix its filter arguments.
 */
using Com.ZenmeTro.Infrastructure.Utility;
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using Com.ZenmeTro.Service.ViewModels;
using Com.ZenmeTro.Service.Interfaces;
using Com.ZenmeTro.Transaction.Purchase;

namespace Com.ZenmeTro.Service.Services
{
    public class PurchaseOrderService : IPurchaseOrderService
    {
        private readonly IPurchaseOrderRepository _purchaseOrderRepository;

        public PurchaseOrderService(IPurchaseOrderRepository purchaseOrderRepository)
        {
            this._purchaseOrderRepository = purchaseOrderRepository;
        }

        private IList<ItemOfPurchaseOrderViewModel> GetItems(string userName, string cas, bool waitDelivery, long itemId, PagerSetting pager)
        {
            // The skip count is computed here rather than taken from pager.Skip: page 3 with size
            // 20 skips 40 rows, and a page below 1 skips 0. Unlike the sale order lists, no total
            // count is read back into the pager.
            return this._purchaseOrderRepository.GetItems(userName, cas, waitDelivery, itemId, (pager.Page < 1 ? 0 : pager.Page - 1) * pager.PageSize, pager.PageSize).Rows.Cast<DataRow>()
                .Select(o => new ItemOfPurchaseOrderViewModel
                {
                    Id = Convert.ToInt64(o["PurchaseOrderItemID"]),
                    Customer = o["Customer"].ToString(),
                    ProductName = o["ProductName"].ToString(),
                    Cas = o["Cas"].ToString(),
                    Number = Convert.ToSingle(o["Number"]),
                    UnitId = Convert.ToInt64(o["UnitId"]),
                    UnitName = o["UnitName"].ToString(),
                    Qty = Convert.ToInt32(o["Qty"]),
                    Price = Convert.ToDecimal(o["Price"]),
                    DeliveryStatus = Convert.ToInt32(o["DeliveryStatus"]),
                    CreateDate = Convert.ToDateTime(o["CreateDate"]).ToString("yyyy-MM-dd")
                }).ToList();
        }

        public IList<ItemOfPurchaseOrderViewModel> GetWaitDeliveryItems(string userName, PagerSetting pager)
        {
            // An empty CAS string and item id 0 are passed for the unfiltered list; true selects
            // items still waiting for delivery and false those already delivered.
            return GetItems(userName, "", true, 0, pager);
        }

        public IList<ItemOfPurchaseOrderViewModel> GetWaitDeliveryItems(string userName, string cas, PagerSetting pager)
        {
            return GetItems(userName, cas, true, 0, pager);
        }

        public IList<ItemOfPurchaseOrderViewModel> GetAlreadyDeliveryItems(string userName, PagerSetting pager)
        {
            return GetItems(userName, "", false, 0, pager);
        }

        public IList<ItemOfPurchaseOrderViewModel> GetAlreadyDeliveryItems(string userName, string cas, PagerSetting pager)
        {
            return GetItems(userName, cas, false, 0, pager);
        }

        /// <summary>
        /// 该用户尚未发完的某一明细，没有时为 null
        /// </summary>
        public ItemOfPurchaseOrderViewModel GetWaitDeliveryItem(string userName, long itemId)
        {
            // A pager of page 1, size 1 limits the query to one row with a skip of 0.
            return GetItems(userName, "", true, itemId, new PagerSetting(1, 1)).FirstOrDefault();
        }

        /// <summary>
        /// 该用户发过货的某一明细，没有时为 null
        /// </summary>
        public ItemOfPurchaseOrderViewModel GetAlreadyDeliveryItem(string userName, long itemId)
        {
            // Same single-row lookup, with false selecting already-delivered items.
            return GetItems(userName, "", false, itemId, new PagerSetting(1, 1)).FirstOrDefault();
        }

        public void SaveDelivaryInfo(DeliveryInfoOfPurchaseOrder info)
        {
            // Passes the record straight to the repository; no ownership or quantity check happens
            // here.
            this._purchaseOrderRepository.SaveDelivaryInfo(info);
        }

        public IList<DeliveryInfoOfPurchaseOrderViewModel> GetDeliveryInfos(long itemId)
        {
            // Rows map one to one; a null DeliveryCompanyID gives a null Company rather than an
            // empty one, while date, unit and delivery type are always converted, so a null in
            // those columns would make Convert throw.
            return this._purchaseOrderRepository.GetDeliveryInfos(itemId).Rows.Cast<DataRow>()
                .Select(o => new DeliveryInfoOfPurchaseOrderViewModel
                {
                    ItemId = Convert.ToInt64(o["PurchaseOrderItemID"]),
                    DateOfDelivery = Convert.ToDateTime(o["DateOfDelivery"]).ToString("yyyy-MM-dd"),
                    DeliverNumber = Convert.ToSingle(o["DeliverNumber"]),
                    Unit = new PackAgeUnitOfInquiryProductViewModel(Convert.ToInt64(o["UnitId"]), o["UnitName"].ToString()),
                    DeliveryType = new DelieryWayOfInquiryViewModel(Convert.ToInt32(o["DeliveryTypeId"]), o["DeliveryTypeName"].ToString()),
                    Company = o["DeliveryCompanyID"] == DBNull.Value ? null : new DeliveryCompanyViewModel { Id = Convert.ToInt32(o["DeliveryCompanyID"]), Name = o["CompanyName"].ToString() },
                    NumberOfDelivery = o["NumberOfDelivery"].ToString(),
                    Remark = o["Remark"].ToString()
                }).ToList();
        }
    }
}
