DELETE FROM News_EN WHERE ID BETWEEN 79000 AND 79999;
DELETE FROM NewsCategory WHERE CategoryID BETWEEN 79000 AND 79999;
DELETE FROM MainProduct WHERE CBNumber = 'CB7911';
DELETE FROM ChemBookProduct WHERE CBNumber = 'CB7911';
INSERT INTO ChemBookProduct (CBNumber, ProdName, ProdEName, CAS, StructureURL) VALUES ('CB7911', '乙酸乙酯T7A', 'T7Ethyl acetate A', '79-11-1', 'CAS/GIF/79-11-1.gif');
DELETE FROM telvalio.TelvaLioProductOfSuppliersPrice WHERE TelvaLioProductOfSuppliersID BETWEEN 79000 AND 79999;
DELETE FROM telvalio.TelvaLioProductOfSuppliers WHERE ID BETWEEN 79000 AND 79999;
INSERT INTO NewsCategory (CategoryID, CategoryName, categoryname_format, Description) VALUES
  (79001, 'T7 Solvent News', 'T7-Solvent-News', 'T7 all about solvents'),
  (79002, 'T7 Acid Guide', 'T7-Acid-Guide', 'T7 acids explained');
INSERT INTO News_EN (ID, CategoryID, Title, MainTxt, KeyWords, Descripton, CBNumber, WebUrl, InputTime) VALUES
  (79001, 79001, 'T7 Uses of ethyl acetate', '<p>T7 Ethyl acetate is a solvent.<img src="/img/t7-ea.png"></p>', 'T7 ethyl acetate', 'T7 what ethyl acetate is used for', 'CB7911', 'Article/t7-uses-of-ethyl-acetate.htm', '2026-11-01 08:00:00'),
  (79002, 79001, 'T7 Ethyl acetate safety', '<p>T7 Keep away from flames.</p>', 'T7 safety', 'T7 handling ethyl acetate', 'CB7911', 'Article/t7-ethyl-acetate-safety.htm', '2026-11-02 08:00:00'),
  (79003, 79002, 'T7 Acetic acid grades', '<p>T7 Glacial and dilute.</p>', 'T7 acetic acid', 'T7 grades', 'CB7912', 'Article/t7-acetic-acid-grades.htm', '2026-11-03 08:00:00');
INSERT INTO MainProduct (CBNumber, IsMainProduct, ProductEnName, ProdENameOrder, CAS, CasOrder, CBNumberOrder) VALUES
  ('CB7911', 1, 'T7Ethyl acetate', '7', '79-01-1', '8', '9');
INSERT INTO telvalio.TelvaLioProductOfSuppliers (ID, CBNumber, ProdEName, ProductImgURL, CAS, MinOrder, Purity, SupplyAbility, UpdateTime) VALUES
  (79001, 'CB7911', 'T7Ethyl acetate 99%', '/img/Raw/t7.png', '79-01-1', '1kg', '99%', 'T7 10 tons/month', '2026-12-05 00:00:00'),
  (79002, 'CB7911', 'T7Ethyl acetate last', '', '79-01-1', '1kg', '98%', '', NULL);
INSERT INTO telvalio.TelvaLioProductOfSuppliersPrice (TelvaLioProductOfSuppliersID, SupplierListPrice, Unit) VALUES (79001, 12.5, 'kg'), (79001, 30, 'kg');
