-- issue 13: products, a known contact and a quoted inquiry for the purchase-helper inquiry tests
DELETE FROM chembook.ChemBookProduct WHERE CBNumber IN ('CB13001', 'CB13002');
INSERT INTO chembook.ChemBookProduct (CBNumber, ProdCName, ProdEName, CAS) VALUES
  ('CB13001', 'T13乙醇样品', 'T13 Sample Ethanol', '139130-13-5'),
  ('CB13002', 'T13甲苯样品', 'T13 Sample Toluene', '139131-13-8');
DELETE FROM telvalio.PurchaseHelperContact WHERE Owner IN ('T13sales@example.com', 't13new@example.com');
DELETE FROM telvalio.TelvaLioUser WHERE user_name IN ('t13new@example.com', 't13new.example.com', '');
INSERT INTO telvalio.PurchaseHelperContact (Owner, Contact, Mobile, QQ, Email) VALUES ('T13sales@example.com', 'T13联系人', '13913000001', '1391300', 't13known@example.com');
DELETE r FROM telvalio.PurchaseHelperInquireListRequired r JOIN telvalio.PurchaseHelperInquireList i ON i.PurchaseHelperInquireListID = r.PurchaseHelperInquireListID WHERE i.Cas LIKE '13913%-13-%' OR i.ProductName LIKE 'T13%';
DELETE t FROM telvalio.PurchaseHelperInquireListTrack t JOIN telvalio.PurchaseHelperInquireList i ON i.PurchaseHelperInquireListID = t.PurchaseHelperInquireListID WHERE i.Cas LIKE '13913%-13-%' OR i.ProductName LIKE 'T13%';
DELETE t FROM telvalio.PurchaseHelperQuotationItem t JOIN telvalio.PurchaseHelperQuotation q ON q.PurchaseHelperQuotationID = t.PurchaseHelperQuotationID
  JOIN telvalio.PurchaseHelperInquireList i ON i.PurchaseHelperInquireListID = q.PurchaseHelperInquireListID WHERE i.CAS LIKE '13913%-13-%' OR i.ProductName LIKE 'T13%';
DELETE q FROM telvalio.PurchaseHelperQuotation q JOIN telvalio.PurchaseHelperInquireList i ON i.PurchaseHelperInquireListID = q.PurchaseHelperInquireListID WHERE i.CAS LIKE '13913%-13-%' OR i.ProductName LIKE 'T13%';
DELETE FROM telvalio.PurchaseHelperInquireList WHERE Cas LIKE '13913%-13-%' OR ProductName LIKE 'T13%';
DELETE FROM telvalio.InquiryList WHERE Cas LIKE '13913%-13-%';
-- the buyer of these tests (password Test1234abc) and a quotation 1 hour old on an inquiry of his
INSERT INTO telvalio.TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, IsLock, RegisterTime, RealName, NationalityID)
VALUES ('T13buyer', '2569DA5163A08B0CA66F02575D3404B1', '13913000002', 't13buyer@example.com', 1, 0, NOW(), 'T13 Buyer Name', 1)
ON DUPLICATE KEY UPDATE password = VALUES(password), IsLock = 0, RealName = VALUES(RealName), Email = VALUES(Email), NationalityID = VALUES(NationalityID);
DELETE FROM telvalio.ChinaBuyOfOperator WHERE UserName IN ('T13buyer', 'T13sales@example.com');
INSERT INTO telvalio.ChinaBuyOfOperator (ID, InquiryEmail, Operator, InputTime, UserName) VALUES (139001, 't13buyer@example.com', '操作员乙', NOW(), 'T13buyer');
INSERT INTO telvalio.PurchaseHelperInquireList (PurchaseHelperInquireListID, User_Name, ProductName, CAS, InquiryStatus, InputTime) VALUES
  (139001, 'T13buyer', 'T13甲苯样品', '139131-13-8', 1, NOW() - INTERVAL 2 HOUR),
  (139002, 'T13buyer', 'T13待报价样品', '139132-13-1', 0, NOW() - INTERVAL 1 HOUR);
INSERT INTO telvalio.PurchaseHelperInquireListRequired (PurchaseHelperInquireListID, Number, UnitId) VALUES (139001, 5, 1), (139002, 2, 2);
INSERT INTO telvalio.PurchaseHelperQuotation (PurchaseHelperQuotationID, PurchaseHelperInquireListID, Owner, SupplierNameOfQuatation, DirectSupplierName, DelieryWayId, DelieryWayName, QuotationDate)
VALUES (139001, 139001, 'T13supplier', 'T13供应商', NULL, 1, '快递', NOW() - INTERVAL 1 HOUR);
INSERT INTO telvalio.PurchaseHelperQuotationItem (PurchaseHelperQuotationID, Price, Currency, DeliveryDay, Number, UnitId, Qty, IsTax, IsStock, Purity)
VALUES (139001, 131.50, 'CNY', 3, 5, 1, 1, 1, 1, '99%');
-- a supplier of CB13001 (global inquiry page) and its direct-sale packages (UserCode encrypted as clUbWvP+9STAy4QFUvNQfg==)
DELETE FROM chembook.ChemBookSupplierProduct WHERE CBSID = 139001;
DELETE FROM chembook.ChemBookSupplier WHERE CBSID = 139001;
INSERT INTO chembook.ChemBookSupplier (CBSID, SupplierCName, SupplierEName, SNationality) VALUES (139001, 'T13化工供应商', 'T13 Chemical Supplier', 'China');
INSERT INTO chembook.ChemBookSupplierProduct (CBSID, CBNumber) VALUES (139001, 'CB13001');
DELETE FROM telvalio.DirectSalesProduct WHERE UserCode = 'T13supplier';
INSERT INTO telvalio.DirectSalesProduct (UserCode, SupplierName, CBNumber, ProductName, Cas, Purity, Number, UnitId, Price, Stock) VALUES
  ('T13supplier', 'T13直销商', 'CB13001', 'T13乙醇样品', '139130-13-5', '99.5%', 500, 1, 88.00, 20),
  ('T13supplier', 'T13直销商', 'CB13001', 'T13乙醇样品', '139130-13-5', '99.5%', 1, 2, 150.00, 5);
-- the buyer's default delivery address
DELETE FROM telvalio.PurchaseHelperGoodsRecipientAddress WHERE Owner = 'T13buyer';
INSERT INTO telvalio.PurchaseHelperGoodsRecipientAddress (Owner, Recipient, Mobile, ProvinceID, CityID, CountyID, Address, ZipCode, IsDefault)
VALUES ('T13buyer', 'T13收货人', '13913000003', 0, 0, 0, 'T13测试路1号', '100000', 1);
