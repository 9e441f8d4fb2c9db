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

-- chemicals by CB number (names per language); IsGeneral marks the general-chemicals list
CREATE TABLE ChemBookProduct (
  CBNumber VARCHAR(20) PRIMARY KEY,
  ProdCName NVARCHAR(500) NULL,
  ProdEName NVARCHAR(500) NULL,
  ProdJPName NVARCHAR(500) NULL,
  CAS VARCHAR(50) NULL,
  MF NVARCHAR(200) NULL,
  InputTime DATETIME NULL,
  IsGeneral INT NOT NULL DEFAULT 0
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

-- chemical news articles (NEWID), linked to a chemical by CB number
CREATE TABLE ChemicalNews (
  NEWID INT PRIMARY KEY,
  CBNumber VARCHAR(20) NULL,
  Title NVARCHAR(300) NOT NULL,
  WebUrl NVARCHAR(300) NULL,
  InputTime DATETIME NULL,
  KEY (CBNumber)
);
