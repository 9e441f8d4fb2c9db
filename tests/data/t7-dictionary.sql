DELETE FROM ChemicalDictionary WHERE ID BETWEEN 79000 AND 79999;
INSERT INTO ChemicalDictionary (ID, Name, EnglishName, CAS, Category, Content) VALUES
  (79001, '乙酸乙酯T7词条', 'T7Ethyl acetate', '79-01-1', 'T7酯类', 'T7无色透明液体'),
  (79002, '乙酸甲酯T7词条', 'T7Methyl acetate', '79-20-9', 'T7酯类', 'T7有香味'),
  (79003, '乙醇T7词条', 'T7Ethanol', '64-17-5', 'T7醇类', 'T7易燃');
