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

-- chemicals by CB number (names per language; IsGeneral marks the general-chemicals list) and the chemicals related to each, by SymbolType (e.g. CP = price page)
CREATE TABLE ChemBookProduct (
  CBNumber VARCHAR(50) PRIMARY KEY,
  ProdCName NVARCHAR(500) NULL,
  ProdEName NVARCHAR(500) NULL,
  ProdJPName NVARCHAR(500) NULL,
  CAS VARCHAR(50) NULL,
  MF NVARCHAR(200) NULL,
  IUPACName NVARCHAR(500) NULL,
  StructureURL VARCHAR(300) NULL,
  InputTime DATETIME NULL,
  IsGeneral INT NOT NULL DEFAULT 0,
  KEY (CAS)
);

CREATE TABLE ChemBookProductRelate (
  CBNumber VARCHAR(50) NOT NULL,
  RelateCBNumber VARCHAR(50) NOT NULL,
  SymbolType VARCHAR(10) NOT NULL,
  Sort INT NOT NULL DEFAULT 0,
  KEY (CBNumber)
);

-- chemical properties by Type (b = nature, A = standard symbols) and product introductions by language
CREATE TABLE ChemBookProductProperty (
  CBNumber VARCHAR(50) NOT NULL,
  Type VARCHAR(10) NOT NULL,
  PropertyName NVARCHAR(100) NOT NULL,
  PropertyValue NVARCHAR(1000) NULL,
  Sort INT NOT NULL DEFAULT 0,
  KEY (CBNumber, Type)
);

CREATE TABLE ChemBookProductIntro (
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Intro NVARCHAR(4000) NULL,
  PRIMARY KEY (CBNumber, Language)
);

-- GHS pictograms and H/P statements
CREATE TABLE ChemBookProductGHS (
  CBNumber VARCHAR(50) NOT NULL,
  Symbol VARCHAR(50) NOT NULL,
  SignalWord VARCHAR(50) NULL,
  KEY (CBNumber)
);

CREATE TABLE ChemBookProductGHSPHCode (
  CBNumber VARCHAR(50) NOT NULL,
  CodeType VARCHAR(10) NOT NULL,
  Code VARCHAR(50) NOT NULL,
  Statement NVARCHAR(500) NULL,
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

-- hazardous-product block: product count and government ban flag per chemical; visitor IP types (A = mainland)
CREATE TABLE GovermentforbidProduct (
  CBNumber VARCHAR(50) PRIMARY KEY,
  ProductNum VARCHAR(20) NOT NULL DEFAULT '0',
  IsForbid VARCHAR(10) NOT NULL DEFAULT '0'
);

CREATE TABLE IPType (
  IP VARCHAR(50) PRIMARY KEY,
  IPType VARCHAR(10) NOT NULL
);

-- supplier prices: PriceType R = reagent price, F = supplier product price; SupplierUrl is where PriceReagent redirects
CREATE TABLE SupplierChemicalPrice (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  CAS VARCHAR(50) NULL,
  ProdName NVARCHAR(300) NULL,
  SupplierName NVARCHAR(200) NOT NULL,
  SupplierUrl VARCHAR(500) NULL,
  Purity VARCHAR(50) NULL,
  Package VARCHAR(50) NULL,
  Price DECIMAL(18,2) NULL,
  PriceType CHAR(1) NOT NULL DEFAULT 'R',
  KeyWords NVARCHAR(300) NULL,
  UpdateTime DATETIME NULL,
  KEY (CBNumber),
  KEY (CAS)
);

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
  ID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  ProdName NVARCHAR(300) NULL,
  Cas NVARCHAR(300) NULL,
  SupplierId INT NOT NULL DEFAULT 0,
  SupplierName NVARCHAR(200) NULL,
  Purity VARCHAR(50) NULL,
  Package VARCHAR(50) NULL,
  Price NVARCHAR(50) NULL,
  Content NVARCHAR(4000) NULL,
  InputTime DATETIME NOT NULL,
  KEY (CBNumber),
  KEY (SupplierId)
);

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
  InputTime DATETIME NULL,
  KEY (CBNumber)
);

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

-- page-view and 404 log written by MLog.AddLog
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
  InputTime DATETIME NOT NULL
);

-- suppliers (CBSID)
CREATE TABLE ChemBookSupplier (
  CBSID INT PRIMARY KEY,
  SupplierCName NVARCHAR(200) NULL,
  SupplierEName NVARCHAR(200) NULL,
  SCNationality NVARCHAR(50) NULL,
  SNationality NVARCHAR(50) NULL,
  ProviceID INT NOT NULL DEFAULT 0,
  Tel NVARCHAR(100) NULL,
  Email NVARCHAR(100) NULL,
  URL NVARCHAR(200) NULL,
  UrlMark NVARCHAR(100) NULL,
  BusinessModel NVARCHAR(200) NULL
);

-- one product of one supplier, with its images, packages and elements
CREATE TABLE SupplierProduct (
  ProductID INT PRIMARY KEY,
  CBSID INT NOT NULL,
  CBNumber VARCHAR(20) NOT NULL,
  ProdEName NVARCHAR(500) NULL,
  CAS VARCHAR(50) NULL,
  Purity NVARCHAR(50) NULL,
  KEY (CBSID), KEY (CBNumber)
);
CREATE TABLE SupplierProductImage (ProductID INT NOT NULL, ImageUrl NVARCHAR(300) NOT NULL, KEY (ProductID));
CREATE TABLE SupplierProductPackage (ProductID INT NOT NULL, Package NVARCHAR(50) NOT NULL, Price DECIMAL(18,2) NULL, KEY (ProductID));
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
  CBNumber VARCHAR(20) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Title NVARCHAR(300) NULL,
  Content TEXT NULL,
  PRIMARY KEY (CBNumber, Language)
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
-- audit entries of the account pages (MLog) also name the third/fourth module and a third value
ALTER TABLE LogInfo ADD COLUMN ThreeModule NVARCHAR(50) NULL, ADD COLUMN FourModule NVARCHAR(50) NULL, ADD COLUMN KeyValue3 NVARCHAR(500) NULL;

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
