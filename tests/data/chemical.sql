DELETE FROM ChemBookProduct WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookProduct_Intro WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookProductSYMBOL WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookProductProperty WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookProductRelate WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookSupplier WHERE SupplierEName IN ('T5Shanghai Reagent', 'T5Beijing Chemical');
DELETE FROM ChemBookSupplierProduct WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemicalSupply WHERE ProductName = 'T5无水乙醇供应';
DELETE FROM ChemicalNews WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookMSDS WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookMedical WHERE CBNumber LIKE 'CB591%';
DELETE FROM SupplierChemicalPrice WHERE CBNumber LIKE 'CB591%';
DELETE FROM SupplierProduct WHERE ProdEName = 'T5Ethanol absolute (supplier)';
DELETE FROM ChemBookProductMainClassUnicode WHERE MCName IN ('T5Solvents', 'T5Alcohols', 'T5Ethanol', 'T5Methanol', 'T5醇类', 'T5乙醇', 'T5甲醇', 'T5溶剤', 'T5アルコール類', 'T5エタノールJ');
DELETE FROM ChemBookProductGHS WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookProductGHSCode WHERE CBNumber LIKE 'CB591%';
DELETE FROM ChemBookProductNFPA WHERE CBNumber LIKE 'CB591%';
INSERT INTO ChemBookProduct (CBNumber, ProdCName, ProdEName, ProdJPName, ProdKRName, CAS, MF, MW, ISGovermentforbidProduct, dangerProductNum, InputTime) VALUES
  ('CB5911', 'T5乙醇', 'T5Ethanol', 'T5エタノール', 'T5에탄올', '5964-17-5', 'C2H6O', '46.07', '0', 2, '2099-01-01'),
  ('CB5912', 'T5乙醛', 'T5Acetaldehyde', NULL, NULL, '5975-07-0', 'C2H4O', '44.05', '0', 0, '2000-01-01'),
  ('CB5913', 'T5乙烯', 'T5Ethylene', NULL, NULL, '5974-85-1', 'C2H4', '28.05', '0', 3, '2000-01-01'),
  ('CB5914', 'T5甲醇', 'T5Methanol', NULL, NULL, '5967-56-1', 'CH4O', '32.04', '1', 0, '2000-01-01');
INSERT INTO ChemBookProduct_Intro (CBNumber, Language, Intro) VALUES ('CB5911', 'CN', 'T5乙醇是一种无色液体'), ('CB5911', 'EN', 'T5Ethanol is a colourless liquid');
INSERT INTO ChemBookProductSYMBOL (CBNumber, SYMBOL_TYPE, SYMBOL_TEXT) VALUES ('CB5911', 'CNP', 'T5酒精'), ('CB5911', 'ENP', 'T5Alcohol'), ('CB5911', 'JP', 'T5アルコール');
INSERT INTO ChemBookProductProperty (CBNumber, SymbolType, PropertyCName, PropertyValue, Sort) VALUES
  ('CB5911', 'B', 'T5熔点', '-114 °C', 1), ('CB5911', 'b1', 'T5Melting point', '-114 °C', 1), ('CB5911', 'C', 'T5危险品标志', 'F', 1),
  ('CB5911', 'D', 'T5用途', 'T5用作溶剂', 1), ('CB5911', 'E', 'T5Uses', 'T5Used as a solvent', 1), ('CB5911', 'KR', 'T5용도', 'T5용매', 1),
  ('CB5911', '农药中毒急救措施', 'T5急救', 'T5立即就医', 1), ('CB5911', '农药领域应用', 'T5农药应用', 'T5无', 1);
INSERT INTO ChemBookProductRelate (CBNumber, RelateCBNumber, SymbolType) VALUES
  ('CB5911', 'CB5912', 'C'), ('CB5911', 'CB5912', 'E'), ('CB5911', 'CB5912', 'Kr'), ('CB5911', 'CB5913', 'S'), ('CB5911', 'CB5912', 'X'), ('CB5911', 'CB5912', 'F');
INSERT INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName, SCNationality, SNationality, ProviceId, Tel, Email, URL, URLCN, HWOrderValue) VALUES
  (59011, 'T5上海试剂', 'T5Shanghai Reagent', '中国', 'China', 1000, '021-5911', 't5@example.com', 'http://t5.example.com', 'http://t5.example.cn', 5),
  (59012, 'T5北京化工', 'T5Beijing Chemical', '中国', 'China', 1008, '010-5912', 't5b@example.com', 'http://t5b.example.com', 'http://t5b.example.cn', 1);
INSERT INTO ChemBookSupplierProduct (CBSID, CBNumber) VALUES (59011, 'CB5911'), (59012, 'CB5911');
INSERT INTO ChemicalSupply (CBNumber, CBSID, ProductName, Cas, Language) VALUES ('CB5911', 59011, 'T5无水乙醇供应', '5964-17-5', 'zh-cn');
INSERT INTO ChemicalNews (CBNumber, Title, WebUrl, XBCPID, InputTime) VALUES ('CB5911', 'T5乙醇价格上涨', 'news/5911.htm', 'xbcp5911.htm', '2099-03-04');
INSERT INTO ChemBookMSDS (CBNumber, Language, Title, URL) VALUES ('CB5911', 'CN', 'T5乙醇MSDS', '/ProductMSDSDetailCB5911.htm'), ('CB5911', 'EN', 'T5Ethanol MSDS', '/ProductMSDSDetailCB5911_EN.htm');
INSERT INTO ChemBookMedical (CBNumber, ProdName, URL) VALUES ('CB5911', 'T5乙醇药典', '/T5YC_MDSMS.htm');
INSERT INTO SupplierChemicalPrice (CBNumber, CAS, CBSID, OriginalID, ProdName, Purity, Package, Price, ShowType, UpdateTime) VALUES
  ('CB5911', '5964-17-5', 59011, 'T5-001', 'T5无水乙醇', '99.5%', '500ml', 35.50, 'CN', '2099-02-01'),
  ('CB5911', '5964-17-5', 59011, 'T5-002', 'T5Ethanol absolute', '99.5%', '1L', 19.90, 'EN', '2099-02-01');
INSERT INTO SupplierProduct (CBSID, CBNumber, ProdEName, CAS) VALUES (59011, 'CB5911', 'T5Ethanol absolute (supplier)', '5964-17-5');
INSERT INTO ChemBookProductMainClassUnicode (ParentMCID, MCName, Type) VALUES (0, 'T5Solvents', 'E'), (0, 'T5醇类', 'F'), (0, 'T5溶剤', 'J');
INSERT INTO ChemBookProductMainClassUnicode (ParentMCID, MCName, Type) SELECT MCID, IF(Type = 'E', 'T5Alcohols', 'T5アルコール類'), Type FROM ChemBookProductMainClassUnicode WHERE MCName IN ('T5Solvents', 'T5溶剤');
INSERT INTO ChemBookProductMainClassUnicode (ParentMCID, MCName, Type, Compare_TEXT)
  SELECT c.MCID, l.MCName, c.Type, l.CB FROM ChemBookProductMainClassUnicode c
  JOIN (SELECT 'T5Alcohols' AS Parent, 'T5Ethanol' AS MCName, 'CB5911' AS CB UNION ALL SELECT 'T5Alcohols', 'T5Methanol', 'CB5914'
        UNION ALL SELECT 'T5醇类', 'T5乙醇', 'CB5911' UNION ALL SELECT 'T5醇类', 'T5甲醇', 'CB5914' UNION ALL SELECT 'T5アルコール類', 'T5エタノールJ', 'CB5911') l ON l.Parent = c.MCName;
INSERT INTO ChemBookProductGHS (CBNumber, Symbol, SignalWord) VALUES ('CB5911', 'GHS02', 'Danger');
INSERT INTO ChemBookProductGHSCode (CBNumber, CodeType, Code, Statement) VALUES ('CB5911', 'HCode', 'H225', 'T5Highly flammable liquid and vapour'), ('CB5911', 'PCode', 'P210', 'T5Keep away from heat');
INSERT INTO ChemBookProductNFPA (CBNumber, Health, Flammability, Reactivity) VALUES ('CB5911', 2, 3, 0);
