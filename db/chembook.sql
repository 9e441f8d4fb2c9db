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
CREATE TABLE ChemBookProductIntro (
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Intro NVARCHAR(4000) NOT NULL,
  PRIMARY KEY (CBNumber, Language)
);

CREATE TABLE ChemBookProductSynonym (
  SynonymID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Synonym NVARCHAR(500) NOT NULL,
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
