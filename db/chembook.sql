-- chembook: the chemical catalog database (connection string ZenmeTroDB)

CREATE TABLE HotKeyWord (
  HotKeyWordID INT AUTO_INCREMENT PRIMARY KEY,
  KeyWord NVARCHAR(100) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Sort INT NOT NULL DEFAULT 0
);

-- catalog tree: Type F = Chinese catalog, E = English catalog; Compare_TEXT holds the CB number of a leaf
CREATE TABLE ChemBookProductMainClassUnicode (
  MCID INT AUTO_INCREMENT PRIMARY KEY,
  ParentMCID INT NOT NULL DEFAULT 0,
  MCName NVARCHAR(200) NOT NULL,
  Type VARCHAR(10) NOT NULL,
  Compare_TEXT VARCHAR(50) NULL,
  Sort INT NOT NULL DEFAULT 0,
  KEY (ParentMCID, Type)
);

DELIMITER //
CREATE PROCEDURE LP_MT_ChemBookProductMainClassUnicode_ByParentMCID(IN ParentMCID INT, IN Type VARCHAR(10))
BEGIN
  SELECT c.MCID, c.MCName, c.Type, c.Compare_TEXT
  FROM ChemBookProductMainClassUnicode c
  WHERE c.ParentMCID = ParentMCID AND c.Type = Type
  ORDER BY c.Sort, c.MCID;
END //
DELIMITER ;

-- chemicals, one row per CB number, with the name in each language (issue 5)
CREATE TABLE ChemBookProduct (
  CBNumber VARCHAR(50) PRIMARY KEY,
  ProdCName NVARCHAR(500) NOT NULL DEFAULT '',
  ProdEName NVARCHAR(500) NOT NULL DEFAULT '',
  ProdJPName NVARCHAR(500) NULL,
  ProdDEName NVARCHAR(500) NULL,
  ProdKRName NVARCHAR(500) NULL,
  CAS VARCHAR(50) NULL,
  MF NVARCHAR(200) NULL,
  MW NVARCHAR(50) NULL,
  ISGovermentforbidProduct VARCHAR(1) NOT NULL DEFAULT '0',
  dangerProductNum INT NOT NULL DEFAULT 0,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (CAS)
);

-- summary text of a chemical per language (CN, EN, ...)
CREATE TABLE ChemBookProduct_Intro (
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Intro NVARCHAR(4000) NOT NULL,
  PRIMARY KEY (CBNumber, Language)
);

-- synonyms of a chemical by SYMBOL_TYPE: CNP Chinese, ENP English, JP Japanese
CREATE TABLE ChemBookProductSYMBOL (
  SYMBOLID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  SYMBOL_TYPE VARCHAR(10) NOT NULL,
  SYMBOL_TEXT NVARCHAR(500) NOT NULL,
  KEY (CBNumber)
);

-- properties by SymbolType: B/b natures, b1 English natures, C/c security, D/E/JP/DE/KR uses, or a named section
CREATE TABLE ChemBookProductProperty (
  PropertyID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  SymbolType NVARCHAR(50) NOT NULL,
  PropertyCName NVARCHAR(200) NOT NULL,
  PropertyValue NVARCHAR(4000) NULL,
  Sort INT NOT NULL DEFAULT 0,
  KEY (CBNumber, SymbolType)
);

-- related chemicals by SymbolType (C/E/J/D/K/Kr/F related, S raw materials, X downstream products)
CREATE TABLE ChemBookProductRelate (
  RelateID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  RelateCBNumber VARCHAR(50) NOT NULL,
  SymbolType VARCHAR(10) NOT NULL,
  KEY (CBNumber, SymbolType)
);

CREATE TABLE ChemBookSupplier (
  CBSID INT PRIMARY KEY,
  SupplierCName NVARCHAR(200) NOT NULL DEFAULT '',
  SupplierEName NVARCHAR(200) NOT NULL DEFAULT '',
  SCNationality NVARCHAR(50) NULL,
  SNationality NVARCHAR(50) NULL,
  ProviceId INT NOT NULL DEFAULT 1000,
  Tel VARCHAR(100) NULL,
  Fax VARCHAR(100) NULL,
  Email VARCHAR(200) NULL,
  URL VARCHAR(300) NULL,
  URLCN VARCHAR(300) NULL,
  URLJP VARCHAR(300) NULL,
  URLDE VARCHAR(300) NULL,
  HWOrderValue INT NOT NULL DEFAULT 0,
  ECEI VARCHAR(10) NULL
);

-- the chemicals a supplier offers
CREATE TABLE ChemBookSupplierProduct (
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  PRIMARY KEY (CBSID, CBNumber)
);

-- selling leads (supply offers) of suppliers
CREATE TABLE ChemicalSupply (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  CBSID INT NOT NULL,
  ProductName NVARCHAR(500) NOT NULL,
  Cas VARCHAR(50) NULL,
  Language VARCHAR(10) NOT NULL DEFAULT 'zh-cn',
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (CBNumber)
);

-- supplier products shown with an image, and their packages and prices
CREATE TABLE SupplierProduct (
  ProductId INT AUTO_INCREMENT PRIMARY KEY,
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  ProdEName NVARCHAR(500) NOT NULL,
  CAS VARCHAR(50) NULL,
  Purity NVARCHAR(50) NULL,
  ImgUrl VARCHAR(300) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE SupplierProductPackage (
  PackageId INT AUTO_INCREMENT PRIMARY KEY,
  ProductId INT NOT NULL,
  Package NVARCHAR(50) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  Currency VARCHAR(10) NOT NULL DEFAULT 'USD',
  KEY (ProductId)
);

-- buying inquiries shown on the English home page
CREATE TABLE ProductInquiry (
  InquiryID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NULL,
  ProductName NVARCHAR(500) NOT NULL,
  CAS VARCHAR(50) NULL,
  Quantity NVARCHAR(50) NULL,
  Country NVARCHAR(50) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE ChemicalNews (
  NEWID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  Title NVARCHAR(300) NOT NULL,
  WebUrl VARCHAR(300) NULL,
  XBCPID VARCHAR(100) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (CBNumber)
);

-- MSDS documents of a chemical (Language CN or EN)
CREATE TABLE ChemBookMSDS (
  MSDSID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Title NVARCHAR(300) NOT NULL,
  URL VARCHAR(300) NULL,
  KEY (CBNumber)
);

-- reagent prices by supplier (ShowType CN, EN or JP market)
CREATE TABLE SupplierChemicalPrice (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  CAS VARCHAR(50) NULL,
  CBSID INT NOT NULL,
  OriginalID VARCHAR(50) NULL,
  ProdName NVARCHAR(500) NOT NULL,
  Purity NVARCHAR(50) NULL,
  Package NVARCHAR(50) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  ShowType VARCHAR(10) NOT NULL DEFAULT 'CN',
  UpdateTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (CBNumber), KEY (CAS)
);

-- GHS pictograms and H/P statements of a chemical
CREATE TABLE ChemBookProductGHS (
  GHSID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  Symbol VARCHAR(50) NULL,
  SignalWord NVARCHAR(50) NULL,
  KEY (CBNumber)
);

CREATE TABLE ChemBookProductGHSCode (
  CodeID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  CodeType VARCHAR(10) NOT NULL,
  Code VARCHAR(50) NOT NULL,
  Statement NVARCHAR(1000) NOT NULL,
  KEY (CBNumber, CodeType)
);

CREATE TABLE ChemBookProductNFPA (
  CBNumber VARCHAR(50) PRIMARY KEY,
  Health INT NOT NULL,
  Flammability INT NOT NULL,
  Reactivity INT NOT NULL,
  Special VARCHAR(10) NULL
);

CREATE TABLE NFPADescription (
  Language VARCHAR(10) NOT NULL,
  Category VARCHAR(20) NOT NULL,
  Level INT NOT NULL,
  Description NVARCHAR(500) NOT NULL,
  PRIMARY KEY (Language, Category, Level)
);

-- IP ranges and their type (A = mainland China) for the dangerous-goods notice
CREATE TABLE IPType (
  StartIP BIGINT NOT NULL,
  EndIP BIGINT NOT NULL,
  Type VARCHAR(10) NOT NULL
);

-- a member company's dangerous-goods authentication
CREATE TABLE CompanyAuthentication (
  UserName NVARCHAR(100) PRIMARY KEY,
  CompanyAuthenticationID INT NOT NULL DEFAULT 0
);

-- visits per client address and day (IPLimitAttribute)
CREATE TABLE Visitor (
  IP VARCHAR(50) NOT NULL,
  VisitDate DATE NOT NULL,
  VisitCount INT NOT NULL DEFAULT 0,
  PRIMARY KEY (IP, VisitDate)
);

-- page-view log written by Com.ZenmeTro.Utils.MLog.AddLog
CREATE TABLE MLog (
  LogID INT AUTO_INCREMENT PRIMARY KEY,
  Module NVARCHAR(50) NULL,
  LogType NVARCHAR(10) NULL,
  TwoModule NVARCHAR(50) NULL,
  PageUrl NVARCHAR(500) NULL,
  CBNumber NVARCHAR(50) NULL,
  IP VARCHAR(50) NULL,
  LoginUserName NVARCHAR(100) NULL,
  UserName NVARCHAR(100) NULL,
  KeyValue1 NVARCHAR(200) NULL,
  KeyValue2 NVARCHAR(500) NULL,
  Remark NVARCHAR(500) NULL,
  InputTime DATETIME NOT NULL
);

-- drug-manual entries linked from the property page
CREATE TABLE ChemBookMedical (
  MedicalID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  ProdName NVARCHAR(300) NOT NULL,
  URL VARCHAR(300) NOT NULL,
  KEY (CBNumber)
);

-- procedures of App_Start/Tools (old property pages)
DELIMITER //
CREATE PROCEDURE LP_GetProductPropertyByCBNumber_Link_Main(IN CBNumber VARCHAR(50))
BEGIN
  SELECT p.PropertyCName, p.PropertyValue FROM ChemBookProductProperty p WHERE p.CBNumber = CBNumber AND p.SymbolType = 'b' ORDER BY p.Sort, p.PropertyID;
END //

CREATE PROCEDURE LP_GetProductPropertyByCBNumber_Link_Main_2(IN CBNumber VARCHAR(50))
BEGIN
  SELECT p.PropertyCName, p.PropertyValue FROM ChemBookProductProperty p WHERE p.CBNumber = CBNumber AND p.SymbolType = 'b1' ORDER BY p.Sort, p.PropertyID;
END //

CREATE PROCEDURE LP_MT_GetMSDS_ChemBook(IN CBNumber VARCHAR(50))
BEGIN
  SELECT m.URL, m.Title FROM ChemBookMSDS m WHERE m.CBNumber = CBNumber AND m.Language = 'CN' ORDER BY m.MSDSID;
END //

CREATE PROCEDURE LP_MT_GetMSDS_ChemBookEN(IN CBNumber VARCHAR(50))
BEGIN
  SELECT m.URL, m.Title FROM ChemBookMSDS m WHERE m.CBNumber = CBNumber AND m.Language = 'EN' ORDER BY m.MSDSID;
END //

CREATE PROCEDURE LP_MT_GetMedical_ChemBook(IN CBNumber VARCHAR(50))
BEGIN
  SELECT m.URL, m.ProdName FROM ChemBookMedical m WHERE m.CBNumber = CBNumber ORDER BY m.MedicalID;
END //

-- upstream (TYPE S) or downstream (TYPE X) products
CREATE PROCEDURE LP_GetProductRelateSXYProduct(IN CBNumber VARCHAR(50), IN TYPE VARCHAR(10), IN Language VARCHAR(10))
BEGIN
  SELECT r.RelateCBNumber, p.ProdCName, p.ProdEName, p.ProdJPName, p.ProdDEName, p.ProdKRName
  FROM ChemBookProductRelate r JOIN ChemBookProduct p ON p.CBNumber = r.RelateCBNumber
  WHERE r.CBNumber = CBNumber AND r.SymbolType = TYPE ORDER BY r.RelateID;
END //

CREATE PROCEDURE LP_GetProductSYMBOL(IN CBNumber VARCHAR(50), IN SYMBOL_TYPE VARCHAR(10))
BEGIN
  SELECT s.CBNumber, s.SYMBOL_TEXT FROM ChemBookProductSYMBOL s WHERE s.CBNumber = CBNumber AND s.SYMBOL_TYPE = SYMBOL_TYPE ORDER BY s.SYMBOLID;
END //

CREATE PROCEDURE LP_GetProductSYMBOLUnicode(IN CBNumber VARCHAR(50), IN SYMBOL_TYPE VARCHAR(10))
BEGIN
  CALL LP_GetProductSYMBOL(CBNumber, SYMBOL_TYPE);
END //

-- Type B: number of suppliers; A (Chinese) / AE (English): suppliers per nationality
CREATE PROCEDURE LP_GetSupplierCountByCBNumber(IN CBNumber VARCHAR(50), IN Type VARCHAR(10))
BEGIN
  IF Type = 'B' THEN
    SELECT COUNT(*) AS SSCount FROM ChemBookSupplierProduct sp WHERE sp.CBNumber = CBNumber;
  ELSE
    SELECT COUNT(*) AS SSCount, s.SCNationality, s.SNationality
    FROM ChemBookSupplierProduct sp JOIN ChemBookSupplier s ON s.CBSID = sp.CBSID
    WHERE sp.CBNumber = CBNumber GROUP BY s.SCNationality, s.SNationality ORDER BY COUNT(*) DESC;
  END IF;
END //

CREATE PROCEDURE LP_GetProductSuppliersByCBNumber_NoTelFax_FobidenURL_Lang(IN CBNumber VARCHAR(50), IN SupplierNationality NVARCHAR(50), IN ShowLanguage VARCHAR(10), IN IP VARCHAR(50), IN LangStr VARCHAR(10))
BEGIN
  SELECT s.CBSID, s.SupplierCName, s.SCNationality, s.URLCN, s.Tel, s.Fax, s.Email, s.ECEI,
    (SELECT COUNT(*) FROM ChemBookSupplierProduct c WHERE c.CBSID = s.CBSID) AS ProdCount
  FROM ChemBookSupplierProduct sp JOIN ChemBookSupplier s ON s.CBSID = sp.CBSID
  WHERE sp.CBNumber = CBNumber AND (SupplierNationality = '' OR s.SCNationality = SupplierNationality)
  ORDER BY s.HWOrderValue DESC, s.CBSID;
END //

-- result 1: the number of suppliers; result 2: the suppliers
CREATE PROCEDURE LP_GetProductSuppliersByCBNumber_NoTelFax_FobidenURL_HW_IP(IN CBNumber VARCHAR(50), IN SupplierNationality NVARCHAR(50), IN ShowLanguage VARCHAR(10), IN IP VARCHAR(50))
BEGIN
  SELECT COUNT(*) AS SSCount FROM ChemBookSupplierProduct sp JOIN ChemBookSupplier s ON s.CBSID = sp.CBSID
  WHERE sp.CBNumber = CBNumber AND (SupplierNationality = '' OR s.SNationality = SupplierNationality);
  SELECT s.CBSID, s.SupplierEName, s.SNationality, s.URL, s.URLJP, s.URLDE, s.HWOrderValue, s.Tel, s.Fax, s.Email, s.ECEI,
    (SELECT COUNT(*) FROM ChemBookSupplierProduct c WHERE c.CBSID = s.CBSID) AS ProdCount
  FROM ChemBookSupplierProduct sp JOIN ChemBookSupplier s ON s.CBSID = sp.CBSID
  WHERE sp.CBNumber = CBNumber AND (SupplierNationality = '' OR s.SNationality = SupplierNationality)
  ORDER BY s.HWOrderValue DESC, s.CBSID;
END //

CREATE PROCEDURE LP_MT_GetChemBookProductReagent_Price(IN CBNumber VARCHAR(50), IN ShowType VARCHAR(10))
BEGIN
  SELECT DATE_FORMAT(c.UpdateTime, '%Y-%m-%d') AS `价格更新日期`, c.OriginalID, c.ProdName, c.CAS, c.Package,
    CONCAT(c.Price, ' ', IF(c.ShowType = 'CN', 'RMB', 'USD')) AS PriceTxt
  FROM SupplierChemicalPrice c WHERE c.CBNumber = CBNumber AND c.ShowType = ShowType ORDER BY c.Price;
END //

CREATE PROCEDURE LP_Select_ChemBookProduct_Intro_CBNumber(IN CBNumber VARCHAR(50), IN Language VARCHAR(10))
BEGIN
  SELECT i.Intro FROM ChemBookProduct_Intro i WHERE i.CBNumber = CBNumber AND i.Language = Language;
END //

-- the supplier-product name of a chemical (empty when no supplier offers it)
CREATE PROCEDURE CheckProductToSupplier(IN CBNumber VARCHAR(50))
BEGIN
  SELECT p.ProdEName AS ProductName FROM SupplierProduct p WHERE p.CBNumber = CBNumber ORDER BY p.ProductId LIMIT 1;
END //
DELIMITER ;

-- chemicals whose English description is hidden (ShowEnProdIntro 0)
CREATE TABLE ShowEnProdIntro (
  CBNumber VARCHAR(50) PRIMARY KEY,
  ShowEnProdIntro INT NOT NULL DEFAULT 1
);

DELIMITER //
CREATE PROCEDURE LP_Select_ShowEnProdIntro_ShowEnProdIntro(IN CBNumber VARCHAR(50))
BEGIN
  SELECT s.ShowEnProdIntro FROM ShowEnProdIntro s WHERE s.CBNumber = CBNumber;
END //
DELIMITER ;

-- NFPA 704 ratings explained (English)
INSERT INTO NFPADescription (Language, Category, Level, Description) VALUES
  ('EN', 'Health', 0, 'Poses no health hazard'), ('EN', 'Health', 1, 'Exposure would cause irritation with only minor residual injury'),
  ('EN', 'Health', 2, 'Intense or continued exposure could cause temporary incapacitation or possible residual injury'),
  ('EN', 'Health', 3, 'Short exposure could cause serious temporary or moderate residual injury'), ('EN', 'Health', 4, 'Very short exposure could cause death or major residual injury'),
  ('EN', 'Flammability', 0, 'Will not burn'), ('EN', 'Flammability', 1, 'Must be preheated before ignition can occur'),
  ('EN', 'Flammability', 2, 'Must be moderately heated or exposed to relatively high ambient temperature before ignition can occur'),
  ('EN', 'Flammability', 3, 'Liquids and solids that can be ignited under almost all ambient temperature conditions'),
  ('EN', 'Flammability', 4, 'Will rapidly or completely vaporize at normal pressure and temperature and burn readily'),
  ('EN', 'Reactivity', 0, 'Normally stable, even under fire exposure conditions'), ('EN', 'Reactivity', 1, 'Normally stable, but can become unstable at elevated temperatures and pressures'),
  ('EN', 'Reactivity', 2, 'Undergoes violent chemical change at elevated temperatures and pressures'),
  ('EN', 'Reactivity', 3, 'Capable of detonation or explosive decomposition but requires a strong initiating source'),
  ('EN', 'Reactivity', 4, 'Readily capable of detonation or explosive decomposition at normal temperatures and pressures');
