-- dataexchange: identities handed out for tables of other databases (GetIdentity)

CREATE TABLE TableIdentity (
  DataBaseName VARCHAR(50) NOT NULL,
  TableName VARCHAR(100) NOT NULL,
  CurrentId INT NOT NULL,
  PRIMARY KEY (DataBaseName, TableName)
);

DELIMITER //
-- reserves Num ids for DataBaseName.TableName and returns the first of them
CREATE PROCEDURE GetIdentity(IN DataBaseName VARCHAR(50), IN TableName VARCHAR(100), IN Num INT)
BEGIN
  INSERT INTO TableIdentity (DataBaseName, TableName, CurrentId) VALUES (LOWER(DataBaseName), LOWER(TableName), Num)
    ON DUPLICATE KEY UPDATE CurrentId = CurrentId + Num;
  SELECT t.CurrentId - Num + 1 AS ID FROM TableIdentity t WHERE t.DataBaseName = LOWER(DataBaseName) AND t.TableName = LOWER(TableName);
END //
DELIMITER ;
