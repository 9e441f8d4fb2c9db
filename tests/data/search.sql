DELETE FROM chembook.LogInfo WHERE SearchValue LIKE 'T8%';
DELETE FROM ChemBookProduct WHERE CBNumber LIKE 'CB8900_';
DELETE FROM ChemBookSupplier WHERE CBSID BETWEEN 89001 AND 89009;
DELETE FROM ChemBookSupplierProduct WHERE CBSID BETWEEN 89001 AND 89009;
DELETE FROM SupplierProductPackage WHERE ProductId BETWEEN 89001 AND 89009;
DELETE FROM SupplierProduct WHERE ProductId BETWEEN 89001 AND 89009;
DELETE FROM ChemBookProductProperty WHERE CBNumber LIKE 'CB8900_';
DELETE FROM ChemBookMSDS WHERE CBNumber LIKE 'CB8900_';
DELETE FROM BrandProductPackageGradePrice WHERE BrandProductPackageID BETWEEN 89001 AND 89009;
DELETE FROM BrandProductPackage WHERE BrandProductPackageID BETWEEN 89001 AND 89009;
DELETE FROM telvalio.MarketingCouponNoUse WHERE MarketingCouponNoUseID = 89001;
DELETE FROM LuceneKeyWord WHERE KeyWord LIKE 'T8%';
DELETE FROM ChemBookProductMainClassUnicode WHERE MCID BETWEEN 89001 AND 89009;
INSERT INTO ChemBookProduct (CBNumber, ProdCName, ProdEName, ProdJPName, ProdDEName, CAS, MF, MW, MDLNumber, StructureUrl, ISGovermentforbidProduct) VALUES
  ('CB89001', 'T8苯甲酸', 'T8Benzoic acid', 'T8安息香酸', 'T8Benzoesäure', '89-00-1', 'C7H6O2', '122.12', 'MFCD89001', 'CAS/GIF/89-00-1.gif', '0'),
  ('CB89002', 'T8苯甲酸钠', 'T8Sodium benzoate', NULL, NULL, '89-00-2', 'C7H5NaO2', '144.1', NULL, NULL, '1'),
  ('CB89003', 'T8双甲', 'T8Twin', NULL, NULL, '89-00-3', NULL, NULL, NULL, NULL, '0'),
  ('CB89004', 'T8双乙', 'T8Twin', NULL, NULL, '89-00-4', NULL, NULL, NULL, NULL, '0');
INSERT INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName, SNationality, ProviceId, Tel, Class, IsGold, SupplierType) VALUES
  (89001, 'T8华东试剂', 'T8East Reagent', 'China', 1000, '021-8900', 2.6, 1, 'Manufacturer'),
  (89002, 'T8环球化工', 'T8Global Chem', 'India', 0, '+91-8900', NULL, 0, 'Trader');
INSERT INTO ChemBookSupplierProduct (CBSID, CBNumber) VALUES (89001, 'CB89001'), (89002, 'CB89001');
INSERT INTO SupplierProduct (ProductId, CBSID, CBNumber, ProdEName, ProdCName, CAS, Purity, Remark) VALUES
  (89001, 89001, 'CB89001', 'T8Benzoic acid', 'T8苯甲酸', '89-00-1', '99%', NULL),
  (89002, 89002, 'CB89001', 'T8Benzoic acid', NULL, '89-00-1', '98%', 'T8 export grade');
INSERT INTO SupplierProductPackage (ProductId, Package, Price) VALUES (89001, '500g', 120), (89001, '25kg', 2000), (89002, '1kg', 300);
INSERT INTO ChemBookProductProperty (CBNumber, SymbolType, PropertyCName, PropertyValue) VALUES
  ('CB89001', 'B', 'T8熔点', '122°C'), ('CB89001', 'C', 'T8危险品标志', 'Xn');
INSERT INTO ChemBookMSDS (CBNumber, Language, Title) VALUES ('CB89001', 'CN', 'T8苯甲酸MSDS');
INSERT INTO BrandProductPackage (BrandProductPackageID, BrandId, BrandName, CBSID, CBNumber, ProductName, Purity, Package, Price, Stock, OrderValue, InputTime) VALUES
  (89001, 46, 'T8Brand', 89001, 'CB89001', 'T8苯甲酸试剂', '99%', '500g', 88.00, 10, 5, '2026-01-02'),
  (89002, 46, 'T8Brand', 89001, 'CB89001', 'T8苯甲酸试剂', '99%', '25kg', 1500.00, 0, 1, '2026-01-03'),
  (89003, 89002, 'T8Other', 89002, 'CB89001', 'T8苯甲酸AR', '98%', '100g', 30.00, 5, 0, '2026-01-01'),
  (89004, 46, 'T8Brand', 30623, 'CB89001', 'T8苯甲酸3A', '99.5%', '1g', 12.00, 3, 0, '2026-01-04'),
  (89005, 46, 'T8Brand', 30623, 'CB89001', 'T8苯甲酸3A', '99.5%', '5g', 50.00, 0, 0, '2026-01-05');
INSERT INTO BrandProductPackageGradePrice (BrandProductPackageID, Grade, Price) VALUES (89001, 'T8金牌', 80.00), (89001, 'T8银牌', 85.00);
INSERT INTO telvalio.MarketingCouponNoUse (MarketingCouponNoUseID, BrandId, BrandProductPackageId) VALUES (89001, 0, 89002);
INSERT INTO LuceneKeyWord (KeyWord) VALUES ('T8试剂');
INSERT INTO ChemBookProductMainClassUnicode (MCID, ParentMCID, MCName, Type, Compare_TEXT) VALUES
  (89001, 0, 'T8Organic acids', 'E', NULL), (89002, 89001, 'T8Benzoic acid', 'E', 'CB89001');
DELETE FROM telvalio.MarketingCoupon WHERE MarketingCouponID = 89001;
INSERT INTO telvalio.MarketingCoupon (MarketingCouponID, Owner, CouponAmountMoney, BottomAmountMoney, BeginDate, EndDate) VALUES (89001, 'T8', 10.00, 100.00, '2020-01-01', '2099-01-01');
