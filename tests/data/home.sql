DELETE FROM HotKeyWord WHERE KeyWord LIKE 'T5%';
DELETE FROM ChemBookProductMainClassUnicode WHERE MCID BETWEEN 59000 AND 59999;
DELETE FROM ChemBookSupplier WHERE CBSID BETWEEN 59000 AND 59999;
DELETE FROM ChemicalSupply WHERE Id BETWEEN 59000 AND 59999;
DELETE FROM ChemBookProduct WHERE CBNumber LIKE 'CB59%';
DELETE FROM ProductInquiry WHERE InquiryID BETWEEN 59000 AND 59999;
DELETE FROM SupplierProductPackage WHERE ProductId BETWEEN 59000 AND 59999;
DELETE FROM SupplierProduct WHERE ProductId BETWEEN 59000 AND 59999;
INSERT INTO HotKeyWord (KeyWord, Language, Sort) VALUES ('T5丙酮', 'zh-cn', 1), ('T5Acetone', 'en-us', 1), ('T5아세톤', 'ko-kr', 1);
INSERT INTO ChemBookProductMainClassUnicode (MCID, ParentMCID, MCName, Type) VALUES (59001, 0, 'T5有机溶剂', 'F'), (59002, 0, 'T5Organic solvents', 'E');
INSERT INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName) VALUES (59001, 'T5杭州化工', 'T5Hangzhou Chemical');
INSERT INTO ChemicalSupply (Id, CBNumber, CBSID, ProductName, Cas, Language, InputTime) VALUES
  (59001, 'CB5901', 59001, 'T5丙酮供应', '67-64-1', 'zh-cn', '2099-01-01'),
  (59002, 'CB5901', 59001, 'T5아세톤공급', '67-64-1', 'ko-kr', '2099-01-01');
INSERT INTO ChemBookProduct (CBNumber, ProdCName, ProdEName, CAS, InputTime) VALUES ('CB5901', 'T5丙酮', 'T5Acetone', '67-64-1', '2099-01-01');
INSERT INTO ProductInquiry (InquiryID, ProductName, CAS, Quantity, Country, InputTime) VALUES (59001, 'T5Ethanol inquiry', '64-17-5', '25kg', 'Germany', '2099-01-01');
INSERT INTO SupplierProduct (ProductId, CBSID, CBNumber, ProdEName, CAS, Purity, ImgUrl) VALUES
  (59001, 59001, 'CB5901', 'T5Acetone image', '67-64-1', '99%', '/img/t5a.png'),
  (59999, 59001, 'CB5901', 'T5Top product', '67-64-1', '98%', '/img/t5b.png');
INSERT INTO SupplierProductPackage (ProductId, Package, Price) VALUES (59001, '500ml', 12.50), (59999, '1kg', 88.00);
