DELETE FROM ChemicalNews WHERE ID BETWEEN 79000 AND 79999;
INSERT INTO ChemicalNews (ID, CBNumber, Title, Source, Content, InputTime) VALUES
  (79001, 'CB7901', 'T7乙酸乙酯市场上涨', 'T7化工网', '<p>T7华东市场价格上涨</p>', '2026-12-01 09:00:00'),
  (79002, 'CB7901', 'T7乙酸乙酯装置检修', 'T7化工网', '<p>T7多套装置检修</p>', '2026-12-03 09:00:00');
