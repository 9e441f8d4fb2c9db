DELETE FROM ChemBookProduct WHERE CBNumber LIKE 'CB69%';
DELETE FROM ChemBookSupplier WHERE CBSID BETWEEN 69000 AND 69999;
DELETE FROM SupplierProduct WHERE ProductID BETWEEN 69000 AND 69999;
DELETE FROM ChemBookSupplierProduct WHERE CBSID BETWEEN 69000 AND 69999;
DELETE FROM SupplierProductImage WHERE ProductID BETWEEN 69000 AND 69999;
DELETE FROM SupplierProductPackage WHERE ProductID BETWEEN 69000 AND 69999;
DELETE FROM SupplierProductElement WHERE ProductID BETWEEN 69000 AND 69999;
DELETE FROM CasIndex WHERE IndexID BETWEEN 69000 AND 69999;
DELETE FROM ChemBookMSDS WHERE CBNumber LIKE 'CB69%';
DELETE FROM ChemBookSpectrum WHERE CBNumber LIKE 'CB69%';
DELETE FROM ChemBookDrugsManual WHERE NameKey LIKE 'T6%';
DELETE FROM ReWriteUrl WHERE ID LIKE 'T6%';
DELETE FROM ChemicalNews WHERE NEWID BETWEEN 69000 AND 69999;
DELETE FROM ChemBookProductMainClassUnicode WHERE MCName LIKE 'T6%';

-- 21 chemicals (one more than a page): the newest is CB69001, the oldest CB69021
INSERT INTO ChemBookProduct (CBNumber, ProdCName, ProdEName, ProdJPName, CAS, MF, InputTime, IsGeneral)
SELECT CONCAT('CB69', LPAD(seq, 3, '0')), CONCAT('T6乙醇', seq), CONCAT('T6 Ethanol ', seq), CONCAT('T6エタノール', seq),
       CONCAT('69900-', LPAD(seq, 2, '0'), '-1'), 'C2H6O', DATE_SUB('2099-12-31', INTERVAL seq DAY), 1
FROM seq_1_to_21;

-- 21 suppliers; supplier 69001 offers all 21 chemicals, supplier 69002 offers CB69001
INSERT INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName, SCNationality, SNationality, ProviceID, Tel, Email, URL, UrlMark, BusinessModel)
SELECT 69000 + seq, CONCAT('T6供应商', LPAD(seq, 2, '0')), CONCAT('T6 Supplier ', LPAD(seq, 2, '0')), '中国', 'China', 1008,
       CONCAT('0571-6900', LPAD(seq, 2, '0')), CONCAT('t6s', seq, '@example.com'), CONCAT('http://t6s', seq, '.example.com'), CONCAT('t6shop', seq), 'T6 Manufacturer'
FROM seq_1_to_21;
INSERT INTO SupplierProduct (ProductID, CBSID, CBNumber, ProdEName, CAS, Purity)
SELECT 69000 + seq, 69001, CONCAT('CB69', LPAD(seq, 3, '0')), CONCAT('T6 Ethanol ', seq, ' reagent'), CONCAT('69900-', LPAD(seq, 2, '0'), '-1'), '99%'
FROM seq_1_to_21;
INSERT INTO SupplierProduct (ProductID, CBSID, CBNumber, ProdEName, CAS, Purity) VALUES (69100, 69002, 'CB69001', 'T6 Ethanol 1 absolute', '69900-01-1', '99.9%');
INSERT INTO ChemBookSupplierProduct (CBSID, CBNumber) SELECT DISTINCT CBSID, CBNumber FROM SupplierProduct WHERE ProductID BETWEEN 69000 AND 69999;
INSERT INTO SupplierProductImage (ProductID, ImageUrl) VALUES (69001, '/img/t6-ethanol.png');
INSERT INTO SupplierProductPackage (ProductID, Package, Price) VALUES (69001, 'T6 500ml', 69.50);
INSERT INTO SupplierProductElement (ProductID, ElementName, ElementValue) VALUES (69001, 'T6 Water', '0.1%');

INSERT INTO CasIndex (IndexID, IndexName, Prefix, Type) VALUES (69001, 'T6-CAS', '69900-', 'C'), (69002, 'T6-S', 'T6 Supplier', 'S');

INSERT INTO ChemBookMSDS (CBNumber, Language, Title, Content)
SELECT CONCAT('CB69', LPAD(seq, 3, '0')), 'CN', CONCAT('T6乙醇', seq, ' MSDS'), 'T6 危险性概述' FROM seq_1_to_21;
INSERT INTO ChemBookMSDS (CBNumber, Language, Title, Content)
SELECT CONCAT('CB69', LPAD(seq, 3, '0')), 'EN', CONCAT('T6 Ethanol ', seq, ' MSDS'), 'T6 Hazards identification' FROM seq_1_to_21;

INSERT INTO ChemBookSpectrum (CAS, SpectrumType, CBNumber, ImageUrl) VALUES
  ('69900-01-1', '1HNMR', 'CB69001', '/img/t6-1hnmr.png'), ('69900-01-1', 'IR', 'CB69001', '/img/t6-ir.png');

INSERT INTO ChemBookDrugsManual (NameKey, Is2005, CBNumber, ProdName, Content) VALUES
  ('T6aspirin', 0, 'CB69001', 'T6阿司匹林', 'T6 用于解热镇痛'), ('T6aspirin', 1, 'CB69001', 'T6阿司匹林2005', 'T6 2005版 用法用量'),
  ('T6ibuprofen789', 0, 'CB69001', 'T6布洛芬', 'T6 用于消炎');

INSERT INTO ReWriteUrl (ID, Url) VALUES ('T6old', '/ProductCatalog_EN.htm');
INSERT INTO ChemicalNews (NEWID, CBNumber, Title, WebUrl, InputTime) VALUES (69001, 'CB69001', 'T6乙醇 行情', 'News/69001.htm', '2099-01-01');

-- catalog trees: E (English) 69001 > 69002 > leaves, J (Japanese) 69011 > 69012 > leaf, F (Chinese) 69021 > 69022 > leaf
INSERT INTO ChemBookProductMainClassUnicode (MCID, ParentMCID, MCName, Type, Compare_TEXT, Sort) VALUES
  (69001, 0, 'T6 Organics', 'E', NULL, 0), (69002, 69001, 'T6 Alcohols', 'E', NULL, 0),
  (69011, 0, 'T6 有機化合物', 'J', NULL, 0), (69012, 69011, 'T6 アルコール', 'J', NULL, 0), (69013, 69012, 'T6エタノール1', 'J', 'CB69001', 0),
  (69021, 0, 'T6有机化学品', 'F', NULL, 0), (69022, 69021, 'T6醇类', 'F', NULL, 0), (69023, 69022, 'T6乙醇1', 'F', 'CB69001', 0);
INSERT INTO ChemBookProductMainClassUnicode (MCID, ParentMCID, MCName, Type, Compare_TEXT, Sort)
SELECT 69100 + seq, 69002, CONCAT('T6 Ethanol ', seq), 'E', CONCAT('CB69', LPAD(seq, 3, '0')), seq FROM seq_1_to_21;
