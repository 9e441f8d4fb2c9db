DELETE FROM ChemBookProduct WHERE CBNumber LIKE 'CB79%';
DELETE FROM ChemBookProductRelate WHERE CBNumber LIKE 'CB79%';
INSERT INTO ChemBookProduct (CBNumber, ProdName, ProdEName, CAS, MF, IUPACName, StructureURL) VALUES
  ('CB7901', '乙酸乙酯T7', 'T7Ethyl acetate', '79-01-1', 'C4H8O2', 'T7ethyl ethanoate', 'CAS/GIF/79-01-1.gif'),
  ('CB7902', '乙酸T7', 'T7Acetic acid', '79-02-2', 'C2H4O2', 'T7ethanoic acid', '');
INSERT INTO ChemBookProductRelate (CBNumber, RelateCBNumber, SymbolType) VALUES ('CB7901', 'CB7902', 'CP'), ('CB7901', 'CB7902', 'E');
