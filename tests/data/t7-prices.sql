DELETE FROM ChemBookProduct WHERE CBNumber IN ('CB7901', 'CB7902');
DELETE FROM ChemBookProductRelate WHERE CBNumber = 'CB7901';
DELETE FROM MainProduct WHERE CBNumber = 'CB7901';
INSERT INTO ChemBookProduct (CBNumber, ProdCName, ProdEName, CAS, MF, IUPACName, StructureURL) VALUES
  ('CB7901', '乙酸乙酯T7', 'T7Ethyl acetate', '79-01-1', 'C4H8O2', 'T7ethyl ethanoate', 'CAS/GIF/79-01-1.gif'),
  ('CB7902', '乙酸T7', 'T7Acetic acid', '79-02-2', 'C2H4O2', 'T7ethanoic acid', '');
INSERT INTO ChemBookProductRelate (CBNumber, RelateCBNumber, SymbolType) VALUES ('CB7901', 'CB7902', 'CP'), ('CB7901', 'CB7902', 'E');
DELETE FROM SupplierChemicalPrice WHERE ID BETWEEN 79000 AND 79999;
DELETE FROM ChemBookProductProperty WHERE CBNumber LIKE 'CB79%';
DELETE FROM ChemBookProduct_Intro WHERE CBNumber LIKE 'CB79%';
DELETE FROM ChemBookProductGHS WHERE CBNumber LIKE 'CB79%';
DELETE FROM ChemBookProductGHSCode WHERE CBNumber LIKE 'CB79%';
INSERT INTO SupplierChemicalPrice (ID, CBNumber, CAS, ProdName, SupplierName, SupplierUrl, Purity, Package, Price, PriceType, KeyWords, UpdateTime) VALUES
  (79001, 'CB7901', '79-01-1', '乙酸乙酯T7', 'T7Aladdin', 'http://t7-aladdin.example/p/79001', 'AR', '500ml', 35.00, 'R', 'T7 ethyl acetate, AR', '2026-12-01 00:00:00'),
  (79002, 'CB7901', '79-01-1', '乙酸乙酯T7', 'T7Macklin', 'http://t7-macklin.example/p/79002', 'GR', '500ml', 48.00, 'R', 'T7 ethyl acetate GR', '2026-12-02 00:00:00'),
  (79003, 'CB7901', '79-01-1', '乙酸乙酯T7', 'T7Energy', 'http://t7-energy.example/p/79003', 'HPLC', '4L', 260.00, 'R', 'T7 HPLC', '2026-12-03 00:00:00'),
  (79004, 'CB7901', '79-01-1', '乙酸乙酯T7', 'T7Meryer', 'http://t7-meryer.example/p/79004', 'AR', '2.5L', 90.00, 'R', 'T7 2.5L', '2026-12-04 00:00:00'),
  (79005, 'CB7901', '79-01-1', '乙酸乙酯T7', 'T7Adamas', 'http://t7-adamas.example/p/79005', 'AR', '25L', 700.00, 'R', 'T7 drum', '2026-12-05 00:00:00'),
  (79006, 'CB7901', '79-01-1', '乙酸乙酯T7', 'T7Bide', 'http://t7-bide.example/p/79006', 'AR', '200L', 5000.00, 'R', 'T7 barrel', '2026-12-06 00:00:00'),
  (79007, 'CB7901', '79-01-1', '乙酸乙酯T7', 'T7Chemsky', 'http://t7-chemsky.example/p/79007', '99%', '1t', 8800.00, 'F', 'T7 bulk', '2026-12-07 00:00:00');
INSERT INTO ChemBookProductProperty (CBNumber, SymbolType, PropertyCName, Type, PropertyName, PropertyValue, Sort) VALUES
  ('CB7901', 'b', 'T7Boiling point', 'b', 'T7Boiling point', '77 °C', 1),
  ('CB7901', 'A', 'T7Hazard Codes', 'A', 'T7Hazard Codes', 'F,Xi', 1);
INSERT INTO ChemBookProduct_Intro (CBNumber, Language, Intro) VALUES ('CB7901', 'EN', 'T7 Ethyl acetate is a colourless liquid.');
INSERT INTO ChemBookProductGHS (CBNumber, Symbol, SignalWord) VALUES ('CB7901', 'T7GHS02', 'Danger');
INSERT INTO ChemBookProductGHSCode (CBNumber, CodeType, Code, Statement) VALUES
  ('CB7901', 'HCode', 'H225', 'T7 Highly flammable liquid and vapour'),
  ('CB7901', 'PCode', 'P210', 'T7 Keep away from heat');
INSERT INTO MainProduct (CBNumber, IsMainProduct, ProductEnName, ProdENameOrder, CAS, CasOrder, CBNumberOrder) VALUES ('CB7901', 1, 'T7Ethyl acetate', '7', '79-01-1', '8', '9');
