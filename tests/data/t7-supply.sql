DELETE FROM ChemicalSupply WHERE ID BETWEEN 79000 AND 79999;
INSERT INTO ChemicalSupply (ID, CBNumber, ProdName, Cas, SupplierId, SupplierName, Purity, Package, Price, Content, InputTime) VALUES
  (79001, 'CB7901', '乙酸乙酯T7供应', '<a href="/CAS_79-01-1.htm">79-01-1</a>', 79001, 'T7上海试剂', '99.5%', '25kg', '面议', 'T7长期供应', '2036-01-02 10:00:00'),
  (79002, 'CB7901', '乙酸乙酯T7工业级', '79-01-1', 79002, 'T7杭州化工', '98%', '200kg', '8000', 'T7大量', '2036-01-01 10:00:00');
DELETE FROM ChemBookProductMainClassUnicode WHERE MCID BETWEEN 79000 AND 79999;
INSERT INTO ChemBookProductMainClassUnicode (MCID, ParentMCID, MCName, Type, Compare_TEXT) VALUES
  (79001, 0, 'T7有机溶剂', 'F', NULL),
  (79002, 79001, '乙酸乙酯T7', 'F', 'CB7901');
