-- Orders of T4buyer waiting for payment (issue 14): total 149001 = two NJKK sale orders,
-- 149002 = one LNKK sale order, 149003 = a KUKE order (no online payment), 149004 = paid, one line shipped.
-- Product lines (supplier purchase order items) 1490xx1.. of supplier T4supplier.
DELETE FROM OnlinePaymentOrder WHERE OrderNumber LIKE '149%';
DELETE FROM DeliveryInfoOfPurchaseOrder WHERE PurchaseOrderItemID BETWEEN 14900000 AND 14999999;
DELETE FROM PurchaseOrderItem WHERE PurchaseOrderItemID BETWEEN 14900000 AND 14999999;
DELETE FROM PurchaseHelperSaleOrderPayment WHERE SaleOrderId BETWEEN 1490000 AND 1499999;
DELETE FROM PurchaseHelperSaleOrder WHERE ParentSaleOrderId BETWEEN 149000 AND 149999;
DELETE FROM PurchaseHelperCustomerPurchaseOrdersTotal WHERE PurchaseHelperCustomerPurchaseOrdersTotalID BETWEEN 149000 AND 149999;
INSERT INTO PurchaseHelperCustomerPurchaseOrdersTotal (PurchaseHelperCustomerPurchaseOrdersTotalID, User_Name, TotalPrice)
VALUES (149001, 'T4buyer', 150.50), (149002, 'T4buyer', 120.00), (149003, 'T4buyer', 80.00), (149004, 'T4buyer', 60.00);
INSERT INTO PurchaseHelperSaleOrder (SaleOrderId, ParentSaleOrderId, SaleCompanyId, InvoiceType, User_Name)
VALUES (1490011, 149001, 'NJKK', 1, 'T4buyer'), (1490012, 149001, 'NJKK', 2, 'T4buyer'), (1490021, 149002, 'LNKK', 1, 'T4buyer'),
       (1490031, 149003, 'KUKE', 1, 'T4buyer'), (1490041, 149004, 'NJKK', 1, 'T4buyer');
INSERT INTO PurchaseHelperSaleOrderPayment (SaleOrderId, PayStatus, ReceivPrice)
VALUES (1490011, '未付款', 100.00), (1490012, '未付款', 50.50), (1490021, '未付款', 120.00), (1490031, '未付款', 80.00), (1490041, '已付款', 60.00);
INSERT INTO PurchaseOrderItem (PurchaseOrderItemID, Owner, Customer, ProductName, Cas, Number, UnitId, Qty, Price, PayPrice, DeliveryStatus, SaleOrderId, InvoicesNo) VALUES
  (14900111, 'T4supplier', 'T4buyer', 'T14丙酮', '67-64-1', 500, 4, 2, 90.00, 90.00, 0, 1490011, NULL),
  (14900112, 'T4supplier', 'T4buyer', '运费', '', 1, 1, 1, 10.00, 10.00, 0, 1490011, NULL),
  (14900121, 'T4supplier', 'T4buyer', 'T14乙醇', '64-17-5', 1, 5, 1, 50.50, 50.50, 0, 1490012, NULL),
  (14900211, 'T4supplier', 'T4buyer', 'T14甲苯', '108-88-3', 1, 2, 1, 120.00, 120.00, 0, 1490021, NULL),
  (14900311, 'T4supplier', 'T4buyer', 'T14苯', '71-43-2', 1, 2, 1, 80.00, 80.00, 0, 1490031, NULL),
  (14900411, 'T4supplier', 'T4buyer', 'T14乙酸乙酯', '141-78-6', 2, 2, 1, 30.00, 30.00, 1, 1490041, 'T14INV001'),
  (14900412, 'T4supplier', 'T4buyer', 'T14正己烷', '110-54-3', 1, 2, 1, 30.00, 30.00, 0, 1490041, NULL);
INSERT INTO DeliveryInfoOfPurchaseOrder (PurchaseOrderItemID, DateOfDelivery, DeliverNumber, UnitId, DeliveryTypeId, DeliveryCompanyID, NumberOfDelivery, Remark)
VALUES (14900411, '2026-01-05', 1, 2, 1, 1, 'T14SF0001', 'T14第一批');
DELETE FROM PurchaseHelperBankStatement WHERE UserName='T4buyer' AND Summary LIKE 'T14%';
DELETE FROM PurchaseHelperSubstitutePayment WHERE SaleOrderId BETWEEN 1490000 AND 1499999;
DELETE FROM PurchaseHelperShareUser WHERE UserName='T4buyer';
INSERT INTO PurchaseHelperBankStatement (UserName, TradeType, ToWhere, Amount, Balance, Summary, TradeTime) VALUES
  ('T4buyer', 1, 1, 500.00, 500.00, 'T14充值', '2026-01-02 10:00:00'),
  ('T4buyer', 2, 2, 60.00, 440.00, 'T14订单149004付款', '2026-01-03 10:00:00'),
  ('T4buyer', 1, 3, 20.00, 460.00, 'T14退款', '2025-01-03 10:00:00');
INSERT INTO PurchaseHelperSubstitutePayment (UserName, PayUserName, SaleOrderId, Amount, PayTime) VALUES ('T4buyer', 'T4supplier', 1490041, 60.00, '2026-01-03 10:00:00');
INSERT INTO PurchaseHelperShareUser (UserName, ShareUserName) VALUES ('T4buyer', 'T4supplier');
-- invoices: 149004's shipped line is invoiced (T14INV001, another line taken off it); the other line is being invoiced;
-- a returned (exception) invoice T14INV002; paid order 149005 has a line that can be invoiced
DELETE r FROM PurchaseHelperInvoiceRelation r JOIN PurchaseHelperInvoice v ON v.InvoiceId=r.InvoiceId WHERE v.InvoiceNo LIKE 'T14%';
DELETE FROM PurchaseHelperInvoice WHERE InvoiceNo LIKE 'T14%';
UPDATE PurchaseOrderItem SET BillState='1' WHERE PurchaseOrderItemID=14900411;
UPDATE PurchaseOrderItem SET BillState='0' WHERE PurchaseOrderItemID=14900412;
INSERT INTO PurchaseHelperCustomerPurchaseOrdersTotal (PurchaseHelperCustomerPurchaseOrdersTotalID, User_Name, TotalPrice) VALUES (149005, 'T4buyer', 45.00);
INSERT INTO PurchaseHelperSaleOrder (SaleOrderId, ParentSaleOrderId, SaleCompanyId, InvoiceType, User_Name) VALUES (1490051, 149005, 'NJKK', 1, 'T4buyer');
INSERT INTO PurchaseHelperSaleOrderPayment (SaleOrderId, PayStatus, ReceivPrice) VALUES (1490051, '已付款', 45.00);
INSERT INTO PurchaseOrderItem (PurchaseOrderItemID, Owner, Customer, ProductName, Cas, Number, UnitId, Qty, Price, PayPrice, DeliveryStatus, SaleOrderId) VALUES
  (14900511, 'T4supplier', 'T4buyer', 'T14氯仿', '67-66-3', 1, 5, 1, 45.00, 45.00, 0, 1490051);
INSERT INTO PurchaseHelperInvoice (InvoiceNo, UserName, InvoiceTitle, Amount, State, ExceptionReason, InvoiceDate) VALUES
  ('T14INV001', 'T4buyer', 'T4采购有限公司', 30.00, 0, NULL, '2026-01-06'),
  ('T14INV002', 'T4buyer', 'T4采购有限公司', 99.00, 1, 'T14抬头有误', '2026-01-07');
INSERT INTO PurchaseHelperInvoiceRelation (InvoiceId, PurchaseOrderItemID, IsCancel)
SELECT InvoiceId, 14900411, 0 FROM PurchaseHelperInvoice WHERE InvoiceNo='T14INV001'
UNION ALL SELECT InvoiceId, 14900412, 1 FROM PurchaseHelperInvoice WHERE InvoiceNo='T14INV001';
