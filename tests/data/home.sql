DELETE FROM HotKeyWord WHERE KeyWord LIKE 'T5%';
DELETE FROM ChemBookProductMainClassUnicode WHERE MCName IN ('T5有机溶剂', 'T5Organic solvents');
DELETE FROM ChemBookSupplier WHERE SupplierEName = 'T5Hangzhou Chemical';
DELETE FROM ChemicalSupply WHERE ProductName IN ('T5丙酮供应', 'T5아세톤공급');
DELETE FROM ChemBookProduct WHERE CBNumber LIKE 'CB590%';
DELETE FROM ProductInquiry WHERE ProductName = 'T5Ethanol inquiry';
DELETE k FROM SupplierProductPackage k JOIN SupplierProduct p ON p.ProductId = k.ProductId WHERE p.ProdEName IN ('T5Acetone image', 'T5Top product');
DELETE FROM SupplierProduct WHERE ProdEName IN ('T5Acetone image', 'T5Top product');
INSERT INTO HotKeyWord (KeyWord, Language, Sort) VALUES ('T5丙酮', 'zh-cn', 1), ('T5Acetone', 'en-us', 1), ('T5아세톤', 'ko-kr', 1);
INSERT INTO ChemBookProductMainClassUnicode (ParentMCID, MCName, Type) VALUES (0, 'T5有机溶剂', 'F'), (0, 'T5Organic solvents', 'E');
INSERT INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName) VALUES (59001, 'T5杭州化工', 'T5Hangzhou Chemical');
INSERT INTO ChemicalSupply (CBNumber, CBSID, ProductName, Cas, Language, InputTime) VALUES
  ('CB5901', 59001, 'T5丙酮供应', '67-64-1', 'zh-cn', '2099-01-01'),
  ('CB5901', 59001, 'T5아세톤공급', '67-64-1', 'ko-kr', '2099-01-01');
INSERT INTO ChemBookProduct (CBNumber, ProdCName, ProdEName, CAS, InputTime) VALUES ('CB5901', 'T5丙酮', 'T5Acetone', '67-64-1', '2100-01-01');
INSERT INTO ProductInquiry (ProductName, CAS, Quantity, Country, InputTime) VALUES ('T5Ethanol inquiry', '64-17-5', '25kg', 'Germany', '2099-01-01');
INSERT INTO SupplierProduct (CBSID, CBNumber, ProdEName, CAS, Purity, ImgUrl) VALUES
  (59001, 'CB5901', 'T5Acetone image', '67-64-1', '99%', '/img/t5a.png'),
  (59001, 'CB5901', 'T5Top product', '67-64-1', '98%', '/img/t5b.png');
INSERT INTO SupplierProductPackage (ProductId, Package, Price)
  SELECT ProductId, CASE ProdEName WHEN 'T5Acetone image' THEN '500ml' ELSE '1kg' END, CASE ProdEName WHEN 'T5Acetone image' THEN 12.50 ELSE 88.00 END
  FROM SupplierProduct WHERE ProdEName IN ('T5Acetone image', 'T5Top product');
