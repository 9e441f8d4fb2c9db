DELETE FROM TelvaLioSeriesProductPrice WHERE SeriesProductID IN (SELECT SeriesProductID FROM TelvaLioSeriesProduct WHERE SeriesNumber = 'T3SER');
DELETE FROM TelvaLioSeriesProduct WHERE SeriesNumber = 'T3SER';
DELETE FROM TelvaLioSeries WHERE SeriesNumber = 'T3SER';
INSERT INTO TelvaLioSeries VALUES ('T3SER', '阿托伐他汀T3', '阿托伐他汀杂质系列');
INSERT INTO TelvaLioSeriesProduct (SeriesProductID, SeriesNumber, CBNumber, ProductName, CAS, IsMain) VALUES
  (9301, 'T3SER', 'CB3201', '阿托伐他汀钙T3', '134523-03-8', 1),
  (9302, 'T3SER', 'CB3202', '阿托伐他汀杂质AT3', '887196-24-9', 0);
INSERT INTO TelvaLioSeriesProductPrice (SeriesProductID, Purity, Package, Price) VALUES (9302, '98%', '10mg', 1234.50);
