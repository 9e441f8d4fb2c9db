-- Supplier side of the purchase helper (issue 16): a supplier T16supplier with quote tasks, global inquiries, products and purchase orders.
DELETE FROM PurchaseHelperQuotationItem WHERE PurchaseHelperQuotationID IN (SELECT PurchaseHelperQuotationID FROM PurchaseHelperQuotation WHERE Owner = 'T16supplier');
DELETE FROM PurchaseHelperQuotation WHERE Owner = 'T16supplier';
DELETE FROM PurchaseHelperInquireListRequired WHERE PurchaseHelperInquireListID BETWEEN 169000 AND 169999;
DELETE FROM PurchaseHelperInquireList WHERE PurchaseHelperInquireListID BETWEEN 169000 AND 169999;
DELETE FROM TaskOfInquiry WHERE TaskOfInquiryID BETWEEN 169000 AND 169999;
DELETE FROM InquiryListQuotation WHERE SupplierUserName = 'T16supplier';
DELETE FROM InquiryListSuppliers WHERE InquiryListSuppliersID BETWEEN 169000 AND 169999;
DELETE FROM InquiryList WHERE InquiryListID BETWEEN 169000 AND 169999;
DELETE FROM ResourceOfProduct WHERE Owner = 'T16supplier';
DELETE FROM DeliveryInfoOfPurchaseOrder WHERE PurchaseOrderItemID BETWEEN 169000 AND 169999;
DELETE FROM PurchaseOrderItem WHERE PurchaseOrderItemID BETWEEN 169000 AND 169999;
DELETE FROM ChinaBuyOfOperator WHERE ID BETWEEN 169000 AND 169999;

INSERT INTO TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, EmailVerificationStatus, IsLock, RegisterTime, RealName, CompanyName_CN, CompanyName_EN)
VALUES ('T16supplier', '2569DA5163A08B0CA66F02575D3404B1', '13900016001', 't16supplier@example.com', 1, 1, 0, NOW(), 'T16张三', 'T16化工供应公司', 'T16 Chemicals Ltd')
ON DUPLICATE KEY UPDATE password = VALUES(password), IsLock = 0, RealName = VALUES(RealName), CompanyName_CN = VALUES(CompanyName_CN), CompanyName_EN = VALUES(CompanyName_EN);

INSERT INTO PurchaseHelperInquireList (PurchaseHelperInquireListID, User_Name, ProductName, CAS, InquiryStatus, Purity, Remark, InvoiceTypeId, InputTime) VALUES
  (169001, 'T16buyer', 'T16待报价酸', '169-00-1', 0, '98%', 'T16要快', 1, NOW()),
  (169002, 'T16buyer', 'T16已报价醇', '169-00-2', 1, '99%', '', 3, NOW()),
  (169003, 'T16buyer', 'T16要取消的酯', '169-00-3', 0, '95%', '', 2, NOW());
INSERT INTO PurchaseHelperInquireListRequired (PurchaseHelperInquireListID, Number, UnitId) VALUES (169001, 10, 1), (169002, 1, 2), (169003, 5, 1);
INSERT INTO TaskOfInquiry (TaskOfInquiryID, PurchaseHelperInquireListID, Owner, TaskStatus, CreateDate) VALUES
  (169001, 169001, 'T16supplier', 0, NOW()), (169002, 169002, 'T16supplier', 1, NOW()), (169003, 169003, 'T16supplier', 0, NOW()), (169004, 169001, 'T16other', 0, NOW());
INSERT INTO PurchaseHelperQuotation (PurchaseHelperInquireListID, Owner, SupplierNameOfQuatation, DelieryWayId, DelieryWayName, QuotationDate, TaskOfInquiryID, InvoiceTypeId)
  VALUES (169002, 'T16supplier', 'T16化工供应公司', 1, '快递', NOW(), 169002, 3);
INSERT INTO PurchaseHelperQuotationItem (PurchaseHelperQuotationID, Price, Currency, DeliveryDay, Number, UnitId, Qty, IsTax, IsStock, Purity)
  SELECT PurchaseHelperQuotationID, 1688.00, 'CNY', 3, 1, 2, 1, 0, 1, '99%' FROM PurchaseHelperQuotation WHERE TaskOfInquiryID = 169002;

INSERT INTO InquiryList (InquiryListID, InquiryUserName, InquiryEmail, Name, Cas, ProductName, Number, Unit, PortDescribe, Remark, Status, InputTime) VALUES
  (169101, 'T16buyer', 't16buyer@example.com', 'T16 Buyer', '16-99-1', 'T16 Global Acid', '25', 2, 'T16 Port of Hamburg', 'T16 urgent', 0, NOW()),
  (169102, 'T16buyer', 't16buyer@example.com', 'T16 Buyer', '16-99-2', 'T16 Global Alcohol', '1', 6, 'T16 Port of Rotterdam', '', 0, NOW()),
  (169103, 'T16buyer', 't16buyer@example.com', 'T16 Buyer', '16-99-3', 'T16 Global Ester', '5', 2, '', '', 2, NOW()),
  (169104, 'T16buyer', 't16buyer@example.com', 'T16 Buyer', '16-99-4', 'T16 Global Amine', '2', 2, '', '', 0, NOW()),
  (169105, 'T16buyer', 't16buyer@example.com', 'T16 Buyer', '16-99-5', 'T16 Other Acid', '3', 2, '', '', 0, NOW());
INSERT INTO InquiryListSuppliers (InquiryListSuppliersID, InquiryListID, SupplierUserName, Ification, Status, EmailVerificationCode, InputTime) VALUES
  (169101, 169101, 'T16supplier', 'T16IF-WAIT', 0, 'T16KEY101', NOW()),
  (169102, 169102, 'T16supplier', 'T16IF-QUOTED', 1, 'T16KEY102', NOW()),
  (169103, 169103, 'T16supplier', 'T16IF-CANCEL', 2, 'T16KEY103', NOW()),
  (169104, 169104, 'T16supplier', 'T16IF-DECLINE', 0, 'T16KEY104', NOW()),
  (169105, 169105, 'T16other', 'T16IF-OTHER', 0, 'T16KEY105', NOW());
INSERT INTO InquiryListQuotation (InquiryListSuppliersID, InquiryListID, SupplierUserName, Price, Currency, Number, Unit, Purity, DeliveryDay, Remark, InputTime)
  VALUES (169102, 169102, 'T16supplier', 3200.00, 'EUR', '1', 't', '99.5%', 14, 'T16 CIF Rotterdam', NOW());

INSERT INTO ResourceOfProduct (Owner, ProductName, Cas, CBNumber, InputTime) VALUES ('T16supplier', 'T16已有产品', '16-00-1', '', NOW());

INSERT INTO PurchaseOrderItem (PurchaseOrderItemID, Owner, Customer, ProductName, Cas, Number, UnitId, Qty, Price, DeliveryStatus, CreateDate) VALUES
  (169001, 'T16supplier', 'T16buyer', 'T16待发货胺', '169-10-1', 5, 1, 2, 520.00, 0, NOW()),
  (169002, 'T16supplier', 'T16buyer', 'T16已发货醛', '169-10-2', 1, 2, 1, 880.00, 2, NOW()),
  (169003, 'T16other', 'T16buyer', 'T16他人的胺', '169-10-3', 5, 1, 2, 520.00, 0, NOW());
INSERT INTO DeliveryInfoOfPurchaseOrder (PurchaseOrderItemID, DateOfDelivery, DeliverNumber, UnitId, DeliveryTypeId, DeliveryCompanyID, NumberOfDelivery, Remark)
  VALUES (169002, NOW(), 1, 2, 1, 1, 'T16SF0001', 'T16已发出');

INSERT INTO ChinaBuyOfOperator (ID, InquiryEmail, Operator, InputTime, UserName) VALUES (169001, 't16supplier@example.com', 'T16销售', NOW(), 'T16supplier');
