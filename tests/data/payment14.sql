-- Orders of T4buyer waiting for payment (issue 14): total 149001 = two NJKK sale orders,
-- 149002 = one LNKK sale order, 149003 = a KUKE order (no online payment), 149004 = already paid.
DELETE FROM OnlinePaymentOrder WHERE OrderNumber LIKE '149%';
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
