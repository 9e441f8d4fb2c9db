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

-- issue 8 (search, product lists, direct sales, manufacturers). The first tables are issue 5's, the same
-- columns, created only if that issue has not made them; issue 8's extra columns follow.
CREATE TABLE IF NOT EXISTS ChemBookProduct (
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
ALTER TABLE ChemBookProduct ADD COLUMN IF NOT EXISTS MDLNumber VARCHAR(50) NULL, ADD COLUMN IF NOT EXISTS StructureUrl VARCHAR(300) NULL;

CREATE TABLE IF NOT EXISTS ChemBookProductProperty (
  PropertyID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  SymbolType NVARCHAR(50) NOT NULL,
  PropertyCName NVARCHAR(200) NOT NULL,
  PropertyValue NVARCHAR(4000) NULL,
  Sort INT NOT NULL DEFAULT 0,
  KEY (CBNumber, SymbolType)
);

CREATE TABLE IF NOT EXISTS ChemBookProductRelate (
  RelateID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  RelateCBNumber VARCHAR(50) NOT NULL,
  SymbolType VARCHAR(10) NOT NULL,
  KEY (CBNumber, SymbolType)
);

CREATE TABLE IF NOT EXISTS ChemBookSupplier (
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
-- supplier level (Class), gold member, logo and type shown in product lists
ALTER TABLE ChemBookSupplier ADD COLUMN IF NOT EXISTS Class DECIMAL(4,1) NULL, ADD COLUMN IF NOT EXISTS IsGold BIT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS LogoImg VARCHAR(300) NULL, ADD COLUMN IF NOT EXISTS SupplierType NVARCHAR(50) NULL;

CREATE TABLE IF NOT EXISTS ChemBookSupplierProduct (
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  PRIMARY KEY (CBSID, CBNumber)
);

CREATE TABLE IF NOT EXISTS ChemBookMSDS (
  MSDSID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Title NVARCHAR(300) NOT NULL,
  URL VARCHAR(300) NULL,
  KEY (CBNumber)
);

CREATE TABLE IF NOT EXISTS SupplierProduct (
  ProductId INT AUTO_INCREMENT PRIMARY KEY,
  CBSID INT NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  ProdEName NVARCHAR(500) NOT NULL,
  CAS VARCHAR(50) NULL,
  Purity NVARCHAR(50) NULL,
  ImgUrl VARCHAR(300) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
ALTER TABLE SupplierProduct ADD COLUMN IF NOT EXISTS ProdCName NVARCHAR(500) NULL, ADD COLUMN IF NOT EXISTS Remark NVARCHAR(500) NULL;

CREATE TABLE IF NOT EXISTS SupplierProductPackage (
  PackageId INT AUTO_INCREMENT PRIMARY KEY,
  ProductId INT NOT NULL,
  Package NVARCHAR(50) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  Currency VARCHAR(10) NOT NULL DEFAULT 'USD',
  KEY (ProductId)
);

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

-- marketing coupons a member holds, and the brands/packages coupons may not be used for
CREATE TABLE MarketingCoupon (
  MarketingCouponID INT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  CouponName NVARCHAR(100) NOT NULL,
  Amount DECIMAL(18,2) NOT NULL,
  EndTime DATETIME NOT NULL,
  IsUsed BIT NOT NULL DEFAULT 0,
  KEY (UserName)
);

CREATE TABLE NoUseCoupon (
  NoUseCouponID INT AUTO_INCREMENT PRIMARY KEY,
  BrandId INT NOT NULL DEFAULT 0,
  BrandProductPackageId INT NOT NULL DEFAULT 0,
  UserName NVARCHAR(100) NULL
);

-- the 3A storefront supplier (cid 30623) that MerchantController serves
INSERT INTO ChemBookSupplier (CBSID, SupplierCName, SupplierEName, SNationality, ProviceId) VALUES (30623, '3A直销', '3A Direct', 'China', 1000);
