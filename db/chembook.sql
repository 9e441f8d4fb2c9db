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
) AUTO_INCREMENT = 1000000;

DELIMITER //
CREATE PROCEDURE LP_MT_ChemBookProductMainClassUnicode_ByParentMCID(IN ParentMCID INT, IN Type VARCHAR(10))
BEGIN
  SELECT c.MCID, c.MCName, c.Type, c.Compare_TEXT
  FROM ChemBookProductMainClassUnicode c
  WHERE c.ParentMCID = ParentMCID AND c.Type = Type
  ORDER BY c.Sort, c.MCID;
END //
DELIMITER ;

-- chemicals by CB number (names per language; IsGeneral marks the general-chemicals list) and the chemicals related to each, by SymbolType (e.g. CP = price page)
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
  IUPACName NVARCHAR(500) NULL,
  StructureURL VARCHAR(300) NULL,
  IsGeneral INT NOT NULL DEFAULT 0,
  MDLNumber VARCHAR(50) NULL,
  KEY (CAS)
);

CREATE TABLE ChemBookProductRelate (
  RelateID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  RelateCBNumber VARCHAR(50) NOT NULL,
  SymbolType VARCHAR(10) NOT NULL,
  Sort INT NOT NULL DEFAULT 0,
  KEY (CBNumber, SymbolType)
);

-- chemical properties by Type (b = nature, A = standard symbols) and product introductions by language
CREATE TABLE ChemBookProductProperty (
  PropertyID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  SymbolType NVARCHAR(50) NOT NULL,
  PropertyCName NVARCHAR(200) NOT NULL,
  PropertyValue NVARCHAR(4000) NULL,
  Sort INT NOT NULL DEFAULT 0,
  Type VARCHAR(10) NULL,
  PropertyName NVARCHAR(100) NULL,
  KEY (CBNumber, SymbolType),
  KEY (CBNumber, Type)
);

-- summary text of a chemical per language (CN, EN, ...)
CREATE TABLE ChemBookProduct_Intro (
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Intro NVARCHAR(4000) NULL,
  PRIMARY KEY (CBNumber, Language)
);

-- GHS pictograms and H/P statements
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
  Statement NVARCHAR(1000) NULL,
  KEY (CBNumber, CodeType)
);

-- promoted (main) products and their search keywords' orders
CREATE TABLE MainProduct (
  CBNumber VARCHAR(50) PRIMARY KEY,
  IsMainProduct INT NOT NULL DEFAULT 0,
  ProductEnName NVARCHAR(300) NULL,
  ProdENameOrder VARCHAR(50) NULL,
  CAS VARCHAR(50) NULL,
  CasOrder VARCHAR(50) NULL,
  CBNumberOrder VARCHAR(50) NULL
);

-- hazardous-product block: product count and government ban flag are ChemBookProduct columns (dangerProductNum, ISGovermentforbidProduct);
-- IP ranges and their type (A = mainland China) for the dangerous-goods notice
CREATE TABLE IPType (
  StartIP BIGINT NOT NULL,
  EndIP BIGINT NOT NULL,
  Type VARCHAR(10) NOT NULL
);

-- supplier prices: PriceType R = reagent price, F = supplier product price; SupplierUrl is where PriceReagent redirects;
-- ShowType CN, EN or JP market of a supplier's (CBSID) reagent price
CREATE TABLE SupplierChemicalPrice (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  CAS VARCHAR(50) NULL,
  ProdName NVARCHAR(500) NULL,
  SupplierName NVARCHAR(200) NULL,
  SupplierUrl VARCHAR(500) NULL,
  Purity NVARCHAR(50) NULL,
  Package NVARCHAR(50) NULL,
  Price DECIMAL(18,2) NULL,
  PriceType CHAR(1) NOT NULL DEFAULT 'R',
  KeyWords NVARCHAR(300) NULL,
  UpdateTime DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  CBSID INT NOT NULL DEFAULT 0,
  OriginalID VARCHAR(50) NULL,
  ShowType VARCHAR(10) NOT NULL DEFAULT 'CN',
  KEY (CBNumber),
  KEY (CAS)
) AUTO_INCREMENT = 1000000;

-- quotes, selling leads, dictionary entries and news of chemicals (zh-cn)
CREATE TABLE ChemicalQuote (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  ProdName NVARCHAR(300) NULL,
  Purity VARCHAR(50) NULL,
  Price DECIMAL(18,2) NULL,
  Unit NVARCHAR(20) NULL,
  SupplierName NVARCHAR(200) NULL,
  Content NVARCHAR(4000) NULL,
  InputTime DATETIME NOT NULL,
  KEY (CBNumber)
);

CREATE TABLE ChemicalSupply (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  CBSID INT NOT NULL,
  ProductName NVARCHAR(500) NOT NULL,
  Cas VARCHAR(50) NULL,
  Language VARCHAR(10) NOT NULL DEFAULT 'zh-cn',
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ProdName NVARCHAR(300) NULL,
  SupplierId INT NOT NULL DEFAULT 0,
  SupplierName NVARCHAR(200) NULL,
  Purity VARCHAR(50) NULL,
  Package VARCHAR(50) NULL,
  Price NVARCHAR(50) NULL,
  Content NVARCHAR(4000) NULL,
  KEY (CBNumber),
  KEY (SupplierId)
) AUTO_INCREMENT = 1000000;

CREATE TABLE ChemicalDictionary (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  Name NVARCHAR(300) NOT NULL,
  EnglishName NVARCHAR(300) NULL,
  CAS VARCHAR(50) NULL,
  Category NVARCHAR(100) NULL,
  Content NVARCHAR(4000) NULL,
  KEY (Category)
);

CREATE TABLE ChemicalNews (
  NEWID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NULL,
  Title NVARCHAR(300) NOT NULL,
  Source NVARCHAR(100) NULL,
  Content NVARCHAR(8000) NULL,
  WebUrl NVARCHAR(300) NULL,
  InputTime DATETIME NULL DEFAULT CURRENT_TIMESTAMP,
  XBCPID VARCHAR(100) NULL,
  KEY (CBNumber)
) AUTO_INCREMENT = 1000000;

-- English articles (WebUrl = Article/{slug}.htm) and their categories (categoryname_format = list slug)
CREATE TABLE NewsCategory (
  CategoryID INT PRIMARY KEY,
  CategoryName NVARCHAR(100) NOT NULL,
  categoryname_format VARCHAR(100) NOT NULL,
  Description NVARCHAR(2000) NULL
);

CREATE TABLE News_EN (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  CategoryID INT NOT NULL,
  Title NVARCHAR(300) NOT NULL,
  MainTxt NVARCHAR(8000) NULL,
  KeyWords NVARCHAR(300) NULL,
  Descripton NVARCHAR(2000) NULL,
  CBNumber VARCHAR(50) NULL,
  WebUrl VARCHAR(300) NOT NULL,
  InputTime DATETIME NOT NULL,
  KEY (CategoryID),
  KEY (WebUrl)
);

-- page-view, 404, search-keyword and audit log written by MLog.AddLog
CREATE TABLE LogInfo (
  LogID INT AUTO_INCREMENT PRIMARY KEY,
  Module NVARCHAR(50) NULL,
  LogType VARCHAR(10) NULL,
  TwoModule NVARCHAR(50) NULL,
  PageUrl NVARCHAR(500) NULL,
  CBNumber VARCHAR(50) NULL,
  IP VARCHAR(50) NULL,
  UserName NVARCHAR(100) NULL,
  LoginUserName NVARCHAR(100) NULL,
  KeyValue1 NVARCHAR(500) NULL,
  KeyValue2 NVARCHAR(500) NULL,
  Remark NVARCHAR(500) NULL,
  InputTime DATETIME NOT NULL,
  ThreeModule NVARCHAR(50) NULL,
  FourModule NVARCHAR(50) NULL,
  KeyValue3 NVARCHAR(500) NULL,
  SearchValue NVARCHAR(300) NULL,
  SearchCount NVARCHAR(20) NULL
);

-- suppliers (CBSID)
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
  ECEI VARCHAR(10) NULL,
  UrlMark NVARCHAR(100) NULL,
  BusinessModel NVARCHAR(200) NULL,
  Summary NVARCHAR(4000) NULL,
  Class DECIMAL(4,1) NULL,
  IsGold BIT NOT NULL DEFAULT 0,
  LogoImg VARCHAR(300) NULL,
  SupplierType NVARCHAR(50) NULL
);

-- the chemicals a supplier offers
CREATE TABLE ChemBookSupplierProduct (
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  PRIMARY KEY (CBSID, CBNumber)
);

-- one product of one supplier, with its images, packages and elements
CREATE TABLE SupplierProduct (
  ProductId INT AUTO_INCREMENT PRIMARY KEY,
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  ProdEName NVARCHAR(500) NOT NULL,
  CAS VARCHAR(50) NULL,
  Purity NVARCHAR(50) NULL,
  ImgUrl VARCHAR(300) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  ProdCName NVARCHAR(500) NULL,
  Remark NVARCHAR(500) NULL,
  KEY (CBSID), KEY (CBNumber)
) AUTO_INCREMENT = 1000000;
CREATE TABLE SupplierProductImage (ProductID INT NOT NULL, ImageUrl NVARCHAR(300) NOT NULL, KEY (ProductID));
CREATE TABLE SupplierProductPackage (
  PackageId INT AUTO_INCREMENT PRIMARY KEY,
  ProductId INT NOT NULL,
  Package NVARCHAR(50) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  Currency VARCHAR(10) NOT NULL DEFAULT 'USD',
  KEY (ProductId)
);
CREATE TABLE SupplierProductElement (ProductID INT NOT NULL, ElementName NVARCHAR(100) NOT NULL, ElementValue NVARCHAR(500) NULL, KEY (ProductID));

-- index letters of the CAS list (Type C: CAS numbers starting with Prefix) and the supplier list (Type S: English names)
CREATE TABLE CasIndex (
  IndexID INT PRIMARY KEY,
  IndexName NVARCHAR(20) NOT NULL,
  Prefix NVARCHAR(50) NOT NULL,
  Type CHAR(1) NOT NULL
);

-- MSDS documents; Language CN or EN
CREATE TABLE ChemBookMSDS (
  MSDSID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Title NVARCHAR(300) NOT NULL,
  URL VARCHAR(300) NULL,
  Content TEXT NULL,
  KEY (CBNumber)
);

-- spectra, addressed as {CAS}_{SpectrumType}
CREATE TABLE ChemBookSpectrum (
  CAS VARCHAR(50) NOT NULL,
  SpectrumType VARCHAR(20) NOT NULL,
  CBNumber VARCHAR(20) NOT NULL,
  ImageUrl NVARCHAR(300) NULL,
  PRIMARY KEY (CAS, SpectrumType)
);

-- drug manual entries by name key; Is2005 = the 2005 drug manual
CREATE TABLE ChemBookDrugsManual (
  NameKey NVARCHAR(100) NOT NULL,
  Is2005 INT NOT NULL DEFAULT 0,
  CBNumber VARCHAR(20) NULL,
  ProdName NVARCHAR(300) NULL,
  Content TEXT NULL,
  PRIMARY KEY (NameKey, Is2005)
);

-- legacy addresses ReWrite/{ID}.htm and where they now live
CREATE TABLE ReWriteUrl (
  ID NVARCHAR(200) PRIMARY KEY,
  Url NVARCHAR(500) NOT NULL
);

-- WeChat followers (Tools.SaveWeiXinUserStore / GetWeiXinUserModel)
CREATE TABLE WeiXinUserStore (
  CBOpenID VARCHAR(64) PRIMARY KEY,
  Subscribe INT NOT NULL DEFAULT 0,
  NickName NVARCHAR(100) NULL,
  Sex INT NOT NULL DEFAULT 0,
  SubscribeDate DATETIME NULL,
  HeadImgUrl NVARCHAR(500) NULL,
  Province NVARCHAR(50) NULL,
  City NVARCHAR(50) NULL,
  Country NVARCHAR(50) NULL,
  Remark NVARCHAR(200) NULL,
  UnionID VARCHAR(64) NULL
);

DELIMITER //
CREATE PROCEDURE LP_Save_WeiXinUserStore(IN subscribe INT, IN openid VARCHAR(64), IN nickname VARCHAR(100), IN sex INT, IN subscribeDate DATETIME,
  IN headimgurl VARCHAR(500), IN province VARCHAR(50), IN city VARCHAR(50), IN country VARCHAR(50), IN remark VARCHAR(200), IN unionid VARCHAR(64))
BEGIN
  INSERT INTO WeiXinUserStore (CBOpenID, Subscribe, NickName, Sex, SubscribeDate, HeadImgUrl, Province, City, Country, Remark, UnionID)
  VALUES (openid, subscribe, nickname, sex, subscribeDate, headimgurl, province, city, country, remark, unionid)
  ON DUPLICATE KEY UPDATE Subscribe = VALUES(Subscribe), NickName = VALUES(NickName), Sex = VALUES(Sex), SubscribeDate = VALUES(SubscribeDate),
    HeadImgUrl = VALUES(HeadImgUrl), Province = VALUES(Province), City = VALUES(City), Country = VALUES(Country), Remark = VALUES(Remark), UnionID = VALUES(UnionID);
END //
DELIMITER ;

-- synonyms of a chemical by SYMBOL_TYPE: CNP Chinese, ENP English, JP Japanese
CREATE TABLE ChemBookProductSYMBOL (
  SYMBOLID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  SYMBOL_TYPE VARCHAR(10) NOT NULL,
  SYMBOL_TEXT NVARCHAR(500) NOT NULL,
  KEY (CBNumber)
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

-- supplier pages (issue 9): ChemBookSupplier.Summary is a supplier's profile text (SNationality 'China' = domestic supplier,
-- its ProviceId a telvalio Province; otherwise ProviceId numbers its country)
-- a supplier's news (Type N) and promotions (Type A)
CREATE TABLE SupplierCms (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  SupplierId INT NOT NULL,
  Type VARCHAR(1) NOT NULL,
  Title NVARCHAR(300) NOT NULL,
  Content NVARCHAR(4000) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (SupplierId, Type)
);

-- a supplier's company check (booth page)
CREATE TABLE EnterprisePhysicalExamination (
  CBSID INT PRIMARY KEY,
  RegisteredCapital NVARCHAR(100) NULL,
  LicenseState NVARCHAR(100) NULL,
  Score INT NOT NULL DEFAULT 0,
  CheckTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- a web user's inquiry of one chemical, and what was sent to each chosen supplier
CREATE TABLE WebUserEnquiry (
  WUEQID INT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

CREATE TABLE WebUserEnquiryContent (
  Id INT AUTO_INCREMENT PRIMARY KEY,
  WUEQID INT NOT NULL,
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  UserName NVARCHAR(100) NOT NULL,
  CompanyName NVARCHAR(200) NOT NULL,
  ContactName NVARCHAR(100) NOT NULL,
  Tel VARCHAR(100) NULL,
  Fax VARCHAR(100) NULL,
  Email VARCHAR(200) NULL,
  EQNote NVARCHAR(2000) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (WUEQID)
);

-- issue 8 (search, product lists, direct sales, manufacturers)
-- keywords searched by full text (Lucene) rather than looked up as one chemical
CREATE TABLE LuceneKeyWord (
  KeyWord NVARCHAR(100) PRIMARY KEY
);

-- client addresses refused by VerifyIP
CREATE TABLE ForbiddenIP (
  IP VARCHAR(50) PRIMARY KEY
);

-- direct-sales (reagent mall) packages of a brand; OrderValue ranks the offers
CREATE TABLE BrandProductPackage (
  BrandProductPackageID INT AUTO_INCREMENT PRIMARY KEY,
  BrandId INT NOT NULL,
  BrandName NVARCHAR(100) NOT NULL,
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  ProductName NVARCHAR(500) NOT NULL,
  Purity NVARCHAR(50) NULL,
  Package NVARCHAR(50) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  Stock INT NOT NULL DEFAULT 0,
  OrderValue INT NOT NULL DEFAULT 0,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (CBNumber)
);

-- member-grade prices of a direct-sales package
CREATE TABLE BrandProductPackageGradePrice (
  BrandProductPackageID INT NOT NULL,
  Grade NVARCHAR(50) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  PRIMARY KEY (BrandProductPackageID, Grade)
);

-- the 3A storefront supplier (cid 30623) that MerchantController serves
INSERT INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName, SNationality, ProviceId) VALUES (30623, '3A直销', '3A Direct', 'China', 1000);

-- issue 5 (home and chemical property pages)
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

-- issue 10 (WeChat)
-- WeChat permanent news material pulled from the official account (Tools.SaveWeiXinNewsForeverSourceMaterial);
-- UpdateTime is WeChat's update_time (Unix seconds) as sent
CREATE TABLE WeiXin_ForeverSourceMaterial (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MediaId VARCHAR(100) NOT NULL,
  Type VARCHAR(20) NOT NULL,
  UpdateTime VARCHAR(20) NULL,
  KEY (MediaId)
);

CREATE TABLE WeiXin_ForeverSourceMaterialDetails (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  MediaId VARCHAR(100) NOT NULL,
  Title NVARCHAR(200) NULL,
  ThumbMediaId VARCHAR(100) NULL,
  ShowCoverpic INT NULL,
  Author NVARCHAR(100) NULL,
  Digest NVARCHAR(500) NULL,
  Content LONGTEXT NULL,
  Url NVARCHAR(500) NULL,
  ContentSourceUrl NVARCHAR(500) NULL,
  KEY (MediaId)
);

-- invoice numbers of the buyer's order lines (comma-separated line ids), for Tools.GetCustomerOrderDetailInvoiceNo
DELIMITER //
CREATE PROCEDURE LP_Select_PurchaseHelperCustomerOrderDeatil_InvoiceNo(IN OrderDetailId VARCHAR(200))
BEGIN
  SELECT i.PurchaseOrderItemID AS OrderDetailId, i.ProductName, i.InvoicesNo
  FROM telvalio.PurchaseOrderItem i
  WHERE FIND_IN_SET(i.PurchaseOrderItemID, OrderDetailId) > 0 AND i.InvoicesNo IS NOT NULL
  ORDER BY i.PurchaseOrderItemID;
END //
DELIMITER ;
