DELETE FROM HotKeyWord WHERE KeyWord LIKE 'T3%';
DELETE FROM ChemBookProductMainClassUnicode WHERE MCName LIKE 'T3%';
INSERT INTO HotKeyWord (KeyWord, Language, Sort) VALUES ('T3Aceton', 'de-de', 1), ('T3アセトン', 'ja-jp', 1), ('T3丙酮', 'zh-cn', 1);
INSERT INTO ChemBookProductMainClassUnicode (MCID, ParentMCID, MCName, Type) VALUES (9301, 0, 'T3Lösungsmittel', 'F'), (9302, 0, 'T3Solvents', 'E');
INSERT INTO ChemBookProductMainClassUnicode (ParentMCID, MCName, Type, Compare_TEXT) VALUES
  (9301, 'T3Aceton', 'F', 'CB3101'), (9301, 'T3Ethanol', 'F', 'CB3102'), (9302, 'T3Acetone', 'E', 'CB3103');
