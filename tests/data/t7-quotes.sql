DELETE FROM ChemicalQuote WHERE ID BETWEEN 79000 AND 79999;
INSERT INTO ChemicalQuote (ID, CBNumber, ProdName, Purity, Price, Unit, SupplierName, Content, InputTime) VALUES
  (79001, 'CB7901', '乙酸乙酯T7', '99.5%', 120.00, 'kg', 'T7上海试剂', 'T7现货供应', '2026-12-01 10:00:00'),
  (79002, 'CB7901', '乙酸乙酯T7', '98%', 95.50, 'kg', 'T7杭州化工', 'T7桶装', '2026-12-02 10:00:00');
