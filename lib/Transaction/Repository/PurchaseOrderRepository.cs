using System.Data;
using Com.ZenmeTro.Infrastructure.Repositories;
using Com.ZenmeTro.Transaction.Purchase;

namespace Com.ZenmeTro.Transaction.Repository
{
    /// <summary>
    /// 供应商采购单明细与发货（telvalio.dbo.PurchaseOrderItem, DeliveryInfoOfPurchaseOrder）
    /// </summary>
    public class PurchaseOrderRepository : IPurchaseOrderRepository
    {
        /// <summary>
        /// 待发货（未发完）或已发货（发过）的明细；itemId > 0 时只取该明细
        /// </summary>
        public DataTable GetItems(string owner, string cas, bool waitDelivery, long itemId, int skip, int take)
        {
            return SqlQuery.Table("SELECT p.PurchaseOrderItemID, p.Customer, p.ProductName, p.Cas, p.Number, p.UnitId, u.Name AS UnitName, p.Qty, p.Price, p.DeliveryStatus, p.CreateDate FROM telvalio.dbo.PurchaseOrderItem p LEFT JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID = p.UnitId WHERE p.Owner = @Owner AND (@Cas = '' OR p.Cas = @Cas) AND (@ItemId = 0 OR p.PurchaseOrderItemID = @ItemId) AND ((@Wait = 1 AND p.DeliveryStatus < 2) OR (@Wait = 0 AND p.DeliveryStatus > 0)) ORDER BY p.CreateDate DESC, p.PurchaseOrderItemID DESC OFFSET @Skip ROWS FETCH NEXT @Take ROWS ONLY",
                "@Owner", owner, "@Cas", cas ?? "", "@ItemId", itemId, "@Wait", waitDelivery ? 1 : 0, "@Skip", skip, "@Take", take);
        }

        /// <summary>
        /// 记一次发货，发够数量（数量×件数）时明细为已发货
        /// </summary>
        public void SaveDelivaryInfo(DeliveryInfoOfPurchaseOrder info)
        {
            SqlQuery.NonQuery("INSERT INTO telvalio.dbo.DeliveryInfoOfPurchaseOrder (PurchaseOrderItemID, DateOfDelivery, DeliverNumber, UnitId, DeliveryTypeId, DeliveryCompanyID, NumberOfDelivery, Remark) SELECT p.PurchaseOrderItemID, @DateOfDelivery, @DeliverNumber, @UnitId, @DeliveryTypeId, @CompanyId, @NumberOfDelivery, @Remark FROM telvalio.dbo.PurchaseOrderItem p WHERE p.PurchaseOrderItemID = @ItemId; "
                + "UPDATE telvalio.dbo.PurchaseOrderItem SET DeliveryStatus = CASE WHEN (SELECT SUM(d.DeliverNumber) FROM telvalio.dbo.DeliveryInfoOfPurchaseOrder d WHERE d.PurchaseOrderItemID = @ItemId) >= Number * Qty THEN 2 ELSE 1 END WHERE PurchaseOrderItemID = @ItemId",
                "@DateOfDelivery", info.DateOfDelivery, "@DeliverNumber", info.DeliverNumber, "@UnitId", info.UnitId, "@DeliveryTypeId", info.DeliveryTypeId, "@CompanyId", info.CompanyId,
                "@NumberOfDelivery", info.NumberOfDelivery, "@Remark", info.Remark, "@ItemId", info.ItemId);
        }

        public DataTable GetDeliveryInfos(long itemId)
        {
            return SqlQuery.Table("SELECT d.PurchaseOrderItemID, d.DateOfDelivery, d.DeliverNumber, d.UnitId, u.Name AS UnitName, d.DeliveryTypeId, w.Name AS DeliveryTypeName, d.DeliveryCompanyID, c.Name AS CompanyName, d.NumberOfDelivery, d.Remark FROM telvalio.dbo.DeliveryInfoOfPurchaseOrder d LEFT JOIN telvalio.dbo.PackAgeUnitOfInquiryProduct u ON u.PackAgeUnitOfInquiryProductID = d.UnitId LEFT JOIN telvalio.dbo.DelieryWayOfInquiry w ON w.DelieryWayOfInquiryID = d.DeliveryTypeId LEFT JOIN telvalio.dbo.DeliveryCompany c ON c.DeliveryCompanyID = d.DeliveryCompanyID WHERE d.PurchaseOrderItemID = @ItemId ORDER BY d.DeliveryInfoOfPurchaseOrderID",
                "@ItemId", itemId);
        }
    }
}
