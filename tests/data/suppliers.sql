-- Supplier pages' rows (issue 9), re-loadable without a moment in which they are missing (REPLACE, fixed ids).
REPLACE INTO ChemBookProduct (CBNumber, ProdCName, ProdEName, ProdJPName, CAS, MF) VALUES
  ('CB9901', '丙酮T9', 'AcetoneT9', 'アセトンT9', '67-64-1', 'C3H6O'),
  ('CB9902', '乙醇T9', 'EthanolT9', NULL, '64-17-5', 'C2H6O');
REPLACE INTO ChemBookProduct_Intro VALUES ('CB9901', 'CN', 'T9丙酮是常用溶剂');
REPLACE INTO ChemBookProductSYMBOL (SYMBOLID, CBNumber, SYMBOL_TYPE, SYMBOL_TEXT) VALUES (9901, 'CB9901', 'CNP', '二甲基酮T9'), (9902, 'CB9901', 'ENP', 'DimethylketoneT9');
REPLACE INTO ChemBookProductRelate (RelateID, CBNumber, RelateCBNumber, SymbolType) VALUES (9901, 'CB9901', 'CB9902', 'C');
REPLACE INTO telvalio.Province VALUES (9901, '浙江T9', 'Zhejiangnine'), (9902, '江苏T9', 'Jiangsunine');
REPLACE INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName, SCNationality, SNationality, ProviceId, Tel, Email, HWOrderValue, Summary) VALUES
  (9901, 'T9杭州化工', 'T9 Hangzhou Chem', '中国', 'China', 9901, '0571-9901', 't9a@example.com', 2, 'T9杭州化工成立于2001年'),
  (9902, 'T9南京试剂', 'T9 Nanjing Reagent', '中国', 'China', 9902, '025-9902', 't9b@example.com', 1, NULL),
  (9903, '', 'T9 Berlin Chemie', '德国', 'Germany', 49, '+49-9903', 't9c@example.com', 0, NULL);
REPLACE INTO ChemBookSupplierProduct VALUES (9901, 'CB9901'), (9902, 'CB9901'), (9903, 'CB9901'), (9901, 'CB9902');
REPLACE INTO SupplierProduct (ProductId, CBSID, CBNumber, ProdEName, CAS, Purity, ImgUrl) VALUES (9901, 9901, 'CB9901', 'AcetoneT9 AR', '67-64-1', '99.5%', '/img/t9.jpg');
REPLACE INTO SupplierProductPackage (PackageId, ProductId, Package, Price) VALUES (9901, 9901, '500ml', 123.45);
REPLACE INTO ChemicalSupply (Id, CBNumber, CBSID, ProductName, Cas, InputTime) VALUES
  (9901, 'CB9901', 9901, 'T9丙酮 分析纯', '67-64-1', '2026-01-02'),
  (9902, 'CB9901', 9902, 'T9丙酮 化学纯', '67-64-1', '2026-01-03'),
  (9903, 'CB9902', 9901, 'T9乙醇 无水', '64-17-5', '2026-01-04');
REPLACE INTO SupplierCms (Id, SupplierId, Type, Title, Content, InputTime) VALUES
  (9901, 9901, 'N', 'T9新闻一', 'T9新闻一的内容', '2026-01-01'),
  (9902, 9901, 'N', 'T9新闻二', 'T9新闻二的内容', '2026-01-02'),
  (9903, 9901, 'A', 'T9促销活动', 'T9促销活动的内容', '2026-01-03');
REPLACE INTO EnterprisePhysicalExamination VALUES (9901, 'T9五百万', 'T9正常', 95, '2026-01-05');
REPLACE INTO ChemBookProductMainClassUnicode (MCID, ParentMCID, MCName, Type, Compare_TEXT) VALUES (9901, 0, 'T9溶剂', 'F', NULL), (9902, 9901, 'T9丙酮', 'F', 'CB9901');
