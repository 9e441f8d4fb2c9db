-- telvalio: members, purchase helper and shared lookup data (connection string SqlServerTelvaLio)

CREATE TABLE Province (
  provId INT PRIMARY KEY,
  province NVARCHAR(50) NOT NULL,
  province_EN VARCHAR(100) NOT NULL
);

CREATE TABLE City (
  CityId INT PRIMARY KEY,
  provparentId INT NOT NULL,
  city NVARCHAR(50) NOT NULL,
  city_EN VARCHAR(100) NOT NULL,
  KEY (provparentId)
);

CREATE TABLE County (
  countyId INT PRIMARY KEY,
  cityId INT NOT NULL,
  county NVARCHAR(50) NOT NULL,
  county_EN VARCHAR(100) NOT NULL,
  AreaCode VARCHAR(10) NOT NULL DEFAULT '',
  KEY (cityId)
);

CREATE TABLE TelvaLioSeries (
  SeriesNumber VARCHAR(50) PRIMARY KEY,
  SeriesName NVARCHAR(200) NOT NULL,
  Description NVARCHAR(2000) NULL
);

-- the products of a series; IsMain marks the series' main products
CREATE TABLE TelvaLioSeriesProduct (
  SeriesProductID INT AUTO_INCREMENT PRIMARY KEY,
  SeriesNumber VARCHAR(50) NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  ProductName NVARCHAR(200) NOT NULL,
  ProductEnName VARCHAR(300) NULL,
  CAS VARCHAR(50) NULL,
  MolecularFormula VARCHAR(100) NULL,
  IsMain BIT NOT NULL DEFAULT 0,
  KEY (SeriesNumber)
);

CREATE TABLE TelvaLioSeriesProductPrice (
  SeriesProductPriceID INT AUTO_INCREMENT PRIMARY KEY,
  SeriesProductID INT NOT NULL,
  Purity VARCHAR(50) NULL,
  Package VARCHAR(50) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  KEY (SeriesProductID)
);

DELIMITER //
-- provinces, cities and counties, named in the language asked for
CREATE PROCEDURE Lp_GetCountryProvinceCity_New(IN language VARCHAR(10), IN level INT)
BEGIN
  DECLARE en BOOLEAN DEFAULT LOWER(language) = 'en-us';
  SELECT p.provId, IF(en, p.province_EN, p.province) AS province FROM Province p ORDER BY p.provId;
  SELECT c.CityId, c.provparentId, IF(en, c.city_EN, c.city) AS city FROM City c WHERE level > 1 ORDER BY c.CityId;
  SELECT t.countyId, t.cityId, IF(en, t.county_EN, t.county) AS county, t.AreaCode FROM County t WHERE level > 2 ORDER BY t.countyId;
END //

-- a series topic page: the series, its other products, their prices, its main products
CREATE PROCEDURE SP_GetTelvaLioSeriesInfoByCbnumber_CN(IN SeriesNumber VARCHAR(50))
BEGIN
  SELECT s.SeriesNumber, s.SeriesName, s.Description FROM TelvaLioSeries s WHERE s.SeriesNumber = SeriesNumber;
  SELECT p.SeriesProductID, p.CBNumber, p.ProductName, p.ProductEnName, p.CAS, p.MolecularFormula
    FROM TelvaLioSeriesProduct p WHERE p.SeriesNumber = SeriesNumber AND p.IsMain = 0 ORDER BY p.SeriesProductID;
  SELECT r.SeriesProductID, p.CBNumber, r.Purity, r.Package, r.Price
    FROM TelvaLioSeriesProductPrice r JOIN TelvaLioSeriesProduct p ON p.SeriesProductID = r.SeriesProductID
    WHERE p.SeriesNumber = SeriesNumber ORDER BY r.SeriesProductID, r.Price;
  SELECT s.SeriesName, p.CBNumber, p.ProductName, p.ProductEnName, p.CAS, p.MolecularFormula
    FROM TelvaLioSeriesProduct p JOIN TelvaLioSeries s ON s.SeriesNumber = p.SeriesNumber
    WHERE p.SeriesNumber = SeriesNumber AND p.IsMain = 1 ORDER BY p.SeriesProductID;
END //
DELIMITER ;

-- purchase helper: delivery addresses, invoice titles, payee accounts, contact of a member
CREATE TABLE PurchaseHelperGoodsRecipientAddress (
  PurchaseHelperGoodsRecipientAddressID BIGINT AUTO_INCREMENT PRIMARY KEY,
  Owner NVARCHAR(100) NOT NULL,
  Recipient NVARCHAR(50) NOT NULL,
  Mobile VARCHAR(30) NOT NULL,
  ProvinceID INT NOT NULL DEFAULT 0,
  CityID INT NOT NULL DEFAULT 0,
  CountyID INT NOT NULL DEFAULT 0,
  Address NVARCHAR(200) NOT NULL,
  ZipCode VARCHAR(10) NULL,
  IsDefault BIT NOT NULL DEFAULT 0,
  KEY (Owner)
);

CREATE TABLE PurchaseHelperBillingInfo (
  PurchaseHelperBillingInfoID BIGINT AUTO_INCREMENT PRIMARY KEY,
  Owner NVARCHAR(100) NOT NULL,
  BillingType INT NOT NULL DEFAULT 0,
  CompanyName NVARCHAR(100) NOT NULL,
  TaxNumber VARCHAR(30) NULL,
  RegisteredAddress NVARCHAR(200) NULL,
  RegisteredPhone VARCHAR(30) NULL,
  BankName NVARCHAR(100) NULL,
  BankAccount VARCHAR(50) NULL,
  IsDefault BIT NOT NULL DEFAULT 0,
  KEY (Owner)
);

CREATE TABLE PurchaseHelperCollectionsAccount (
  PurchaseHelperCollectionsAccountID INT AUTO_INCREMENT PRIMARY KEY,
  Owner NVARCHAR(100) NOT NULL,
  BankName NVARCHAR(100) NOT NULL,
  RegistrationName NVARCHAR(100) NOT NULL,
  BankAccountNo VARCHAR(50) NOT NULL,
  IsDefault BIT NOT NULL DEFAULT 0,
  KEY (Owner)
);

CREATE TABLE PurchaseHelperContact (
  Owner NVARCHAR(100) PRIMARY KEY,
  CompanyName NVARCHAR(100) NULL,
  Contact NVARCHAR(50) NULL,
  Mobile VARCHAR(30) NULL,
  QQ VARCHAR(20) NULL,
  Email VARCHAR(100) NULL
);

-- verification codes sent to a member's mobile / email (type: what the code is for)
CREATE TABLE MobileValidateCode_User (
  id BIGINT AUTO_INCREMENT PRIMARY KEY,
  mobile VARCHAR(30) NOT NULL,
  code VARCHAR(10) NOT NULL,
  inputTime DATETIME NOT NULL,
  type INT NOT NULL DEFAULT 0,
  KEY (mobile, type)
);

CREATE TABLE EmailValidateCode_User (
  id BIGINT AUTO_INCREMENT PRIMARY KEY,
  email VARCHAR(100) NOT NULL,
  code VARCHAR(10) NOT NULL,
  inputTime DATETIME NOT NULL,
  type INT NOT NULL DEFAULT 0,
  KEY (email, type)
);

-- members (accounts): login name, MD5 password (HashPasswordForStoringInConfigFile), verified mobile/email, lock, bound WeChat OpenID, profile
CREATE TABLE TelvaLioUser (
  UserID INT AUTO_INCREMENT PRIMARY KEY,
  user_name NVARCHAR(100) NOT NULL UNIQUE,
  password VARCHAR(32) NOT NULL,
  Mobile VARCHAR(30) NULL,
  Email NVARCHAR(100) NULL,
  IsPhoneVerification BIT NOT NULL DEFAULT 0,
  EmailVerificationStatus BIT NOT NULL DEFAULT 0,
  IsLock BIT NOT NULL DEFAULT 0,
  OpenID VARCHAR(64) NULL,
  RegisterTime DATETIME NULL,
  RealName NVARCHAR(50) NULL,
  CompanyName_CN NVARCHAR(100) NULL,
  CompanyName_EN NVARCHAR(100) NULL,
  Tel VARCHAR(30) NULL,
  Address NVARCHAR(200) NULL,
  NationalityID INT NOT NULL DEFAULT 0,
  ProvinceID INT NOT NULL DEFAULT 0,
  CityID INT NOT NULL DEFAULT 0,
  BusinessModelID INT NOT NULL DEFAULT 0,
  CompanyTypeID INT NOT NULL DEFAULT 0,
  AreaOfInterestID INT NOT NULL DEFAULT 0,
  KEY (Mobile),
  KEY (OpenID)
);

-- login attempts (Status 0 ok, 1 failed; Channel wechat / M)
CREATE TABLE LoginRecord (
  LoginRecordID BIGINT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  Status INT NOT NULL,
  IP VARCHAR(50) NULL,
  Channel VARCHAR(20) NULL,
  LoginTime DATETIME NOT NULL,
  KEY (UserName, LoginTime)
);


-- WeChat notice opt-in/out per OpenID and message type (no row = subscribed)
CREATE TABLE WeiXinSubscribeMsg (
  OpenID VARCHAR(64) NOT NULL,
  MsgType INT NOT NULL,
  Subscribe INT NOT NULL,
  UpdateTime DATETIME NULL,
  PRIMARY KEY (OpenID, MsgType)
);

-- free membership applications
CREATE TABLE FreeMemberApply (
  FreeMemberApplyID INT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  ApplyType INT NOT NULL,
  ApplyTime DATETIME NOT NULL,
  KEY (UserName)
);

-- purchase helper inquiries (member centre task counts read User_Name / Supplier_User_Name / InquiryStatus: 0 waiting for quote, 1 quoted)
CREATE TABLE PurchaseHelperInquireList (
  PurchaseHelperInquireListID BIGINT AUTO_INCREMENT PRIMARY KEY,
  User_Name NVARCHAR(100) NOT NULL,
  Supplier_User_Name NVARCHAR(100) NULL,
  ProductName NVARCHAR(500) NULL,
  CAS VARCHAR(50) NULL,
  RoleListId VARCHAR(50) NULL,
  InquiryStatus INT NOT NULL DEFAULT 0,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (User_Name),
  KEY (Supplier_User_Name)
);

-- profile lookup lists
CREATE TABLE BusinessModel (
  BusinessModelID INT PRIMARY KEY,
  BusinessModel NVARCHAR(50) NOT NULL,
  BusinessModel_EN VARCHAR(100) NOT NULL
);
INSERT INTO BusinessModel VALUES (1, '生产商', 'Manufacturer'), (2, '贸易商', 'Trader'), (3, '科研单位', 'Research institute'), (4, '其他', 'Other');

CREATE TABLE CompanyType (
  CompanyTypeID INT PRIMARY KEY,
  CompanyType NVARCHAR(50) NOT NULL,
  CompanyType_EN VARCHAR(100) NOT NULL
);
INSERT INTO CompanyType VALUES (1, '国有企业', 'State-owned'), (2, '民营企业', 'Private'), (3, '外资企业', 'Foreign-owned'), (4, '个人', 'Individual');

-- HasProvince: the country whose provinces are in Province
CREATE TABLE Nationality (
  NationalityID INT PRIMARY KEY,
  Nationality NVARCHAR(50) NOT NULL,
  Nationality_EN VARCHAR(100) NOT NULL,
  HasProvince BIT NOT NULL DEFAULT 0
);
INSERT INTO Nationality VALUES (1, '中国', 'China', 1), (2, '美国', 'United States', 0), (3, '德国', 'Germany', 0), (4, '日本', 'Japan', 0), (5, '韩国', 'Korea', 0), (6, '印度', 'India', 0);

CREATE TABLE AreaOfInterest (
  AreaOfInterestID INT PRIMARY KEY,
  AreaOfInterest NVARCHAR(50) NOT NULL,
  AreaOfInterest_EN VARCHAR(100) NOT NULL
);
INSERT INTO AreaOfInterest VALUES (1, '医药中间体', 'Pharmaceutical intermediates'), (2, '化学试剂', 'Chemical reagents'), (3, '农药', 'Pesticides'), (4, '染料颜料', 'Dyes and pigments'), (5, '精细化工', 'Fine chemicals');

-- suppliers' offers of a chemical (with images) and their list prices
CREATE TABLE TelvaLioProductOfSuppliers (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  CBNumber VARCHAR(50) NOT NULL,
  ProdEName NVARCHAR(300) NULL,
  ProductImgURL VARCHAR(300) NULL,
  CAS VARCHAR(50) NULL,
  MinOrder VARCHAR(50) NULL,
  Purity VARCHAR(50) NULL,
  SupplyAbility VARCHAR(100) NULL,
  UpdateTime DATETIME NULL,
  KEY (CBNumber)
);

CREATE TABLE TelvaLioProductOfSuppliersPrice (
  ID INT AUTO_INCREMENT PRIMARY KEY,
  TelvaLioProductOfSuppliersID INT NOT NULL,
  SupplierListPrice DECIMAL(18,2) NOT NULL,
  Unit VARCHAR(20) NULL,
  KEY (TelvaLioProductOfSuppliersID)
);

-- company authentication id of a member (0 = not authenticated)
CREATE TABLE CompanyAuthentication (
  UserName NVARCHAR(100) PRIMARY KEY,
  CompanyAuthenticationID VARCHAR(20) NOT NULL DEFAULT '0'
);

-- WeChat QR-code scenes (scene id/str of a parameter QR code): Type 1 bind, 2 purchaser registration
-- (SceneReplyMsg = inquiry ids), 3 lottery, 4 validation code, 5 code + share; UserName = the account it binds
CREATE TABLE WeiXinRQCodeScene (
  SceneID VARCHAR(64) PRIMARY KEY,
  Type INT NOT NULL,
  UserName NVARCHAR(100) NULL,
  SceneReplyMsg NVARCHAR(500) NULL
);

-- WeChat users who scanned a campaign (lottery) scene QR code
CREATE TABLE WeiXinActivitySceneRQCode (
  SceneID VARCHAR(64) NOT NULL,
  OpenID VARCHAR(64) NOT NULL,
  InputTime DATETIME NOT NULL,
  PRIMARY KEY (SceneID, OpenID)
);

-- WeChat campaigns (ids the code names): 1 scratch card, 2 supplier vote 201801 lucky wheel, 3 Expo 2019 (5 cards),
-- 4 likes campaign (集卡赞), with the supplier-vote phases 201701 / 201801
CREATE TABLE WeiXinActivity (
  ID INT PRIMARY KEY,
  ActivityNumber VARCHAR(20) NULL,
  ActivityName NVARCHAR(100) NOT NULL,
  BeginTime DATETIME NOT NULL,
  EndTime DATETIME NOT NULL
);
INSERT INTO WeiXinActivity VALUES (1, NULL, '刮刮卡', '2018-01-01', '2018-12-31'), (2, '201801', '第三期供应商优选 幸运转盘', '2018-12-24', '2018-12-28 17:30'),
  (3, NULL, '2019展会 扫码集福卡', '2019-06-18 09:00', '2019-06-20 12:00'), (4, NULL, '集卡赞', '2020-03-06', '2020-03-13'), (5, '201701', '供应商优选投票', '2017-11-01', '2017-12-30');

-- prizes of each campaign (Phase = activity id): Number = stock left, Probability = chance in percent
-- (the wheel's add up to 100; wheel level 4 = coupon, 5 = coins, credited to the member's account)
CREATE TABLE WeiXinActivityPrize (
  Phase INT NOT NULL,
  Level INT NOT NULL,
  PrizeName NVARCHAR(100) NOT NULL,
  Number INT NOT NULL DEFAULT 0,
  Probability INT NOT NULL DEFAULT 0,
  PRIMARY KEY (Phase, Level)
);
INSERT INTO WeiXinActivityPrize VALUES (1, 1, '一等奖 移动电源', 10, 2), (1, 2, '二等奖 保温杯', 50, 8), (1, 3, '三等奖 定制笔记本', 200, 20),
  (2, 1, '一等奖 蓝牙音箱', 5, 2), (2, 2, '二等奖 保温杯', 30, 8), (2, 3, '三等奖 定制雨伞', 100, 10), (2, 4, '50元优惠券', 1000, 30), (2, 5, '100金币', 100000, 50),
  (3, 1, '福卡 福', 1000, 20), (3, 2, '福卡 禄', 1000, 20), (3, 3, '福卡 寿', 1000, 20), (3, 4, '福卡 喜', 1000, 20), (3, 5, '福卡 财', 1000, 20);

-- prizes drawn by WeChat users; Receive = claimed (Contact = the member an account prize went to)
CREATE TABLE WeiXinActivityScratchPrize (
  PrizeID BIGINT AUTO_INCREMENT PRIMARY KEY,
  Phase INT NOT NULL,
  OpenID VARCHAR(64) NOT NULL,
  Level INT NOT NULL,
  ExtractTime DATETIME NOT NULL,
  Receive INT NOT NULL DEFAULT 0,
  Contact NVARCHAR(100) NULL,
  Mobile VARCHAR(30) NULL,
  Address NVARCHAR(300) NULL,
  KEY (OpenID, Phase)
);

-- scratch-card chances left per WeChat user; IsShare = shared once (one more chance)
CREATE TABLE WeiXinActivityScratch (
  OpenID VARCHAR(64) PRIMARY KEY,
  ScratchCount INT NOT NULL DEFAULT 1,
  IsShare INT NOT NULL DEFAULT 0
);

-- Expo: suppliers (chembook.ChemBookSupplier.CBSID) whose QR code a WeChat user scanned
CREATE TABLE WeiXinActivityExpoScan (
  ActivityID INT NOT NULL,
  OpenID VARCHAR(64) NOT NULL,
  CBSID INT NOT NULL,
  InputTime DATETIME NOT NULL,
  PRIMARY KEY (ActivityID, OpenID, CBSID)
);

-- likes campaign: comments (Zan = likes) and who liked which
CREATE TABLE WeiXinActivityCollectZanComment (
  ID BIGINT AUTO_INCREMENT PRIMARY KEY,
  ActivityID INT NOT NULL,
  OpenID VARCHAR(64) NOT NULL,
  Content NVARCHAR(500) NOT NULL,
  ImgUrl NVARCHAR(300) NULL,
  Zan INT NOT NULL DEFAULT 0,
  InputTime DATETIME NOT NULL,
  KEY (ActivityID)
);
CREATE TABLE WeiXinActivityCollectZan (
  CommentID BIGINT NOT NULL,
  OpenID VARCHAR(64) NOT NULL,
  InputTime DATETIME NOT NULL,
  PRIMARY KEY (CommentID, OpenID)
);

-- supplier-selection vote: suppliers of a phase, the votes, and the lucky-draw winners among the voters
CREATE TABLE SupplierOfSelection (
  ID BIGINT AUTO_INCREMENT PRIMARY KEY,
  ActivityNumber VARCHAR(20) NOT NULL,
  SupplierName NVARCHAR(200) NOT NULL,
  NumberOfVotes INT NOT NULL DEFAULT 0,
  KEY (ActivityNumber)
);
CREATE TABLE SupplierOfSelectionVote (
  ID BIGINT AUTO_INCREMENT PRIMARY KEY,
  SupplierOfSelectionID BIGINT NOT NULL,
  IP VARCHAR(50) NULL,
  UserName NVARCHAR(100) NULL,
  OpenID VARCHAR(64) NULL,
  VoteTime DATETIME NOT NULL,
  KEY (SupplierOfSelectionID),
  KEY (OpenID, VoteTime)
);
CREATE TABLE SelectionResultOfSupplier (
  ID BIGINT AUTO_INCREMENT PRIMARY KEY,
  ActivityNumber VARCHAR(20) NOT NULL,
  SupplierName NVARCHAR(200) NULL,
  UserName NVARCHAR(100) NULL,
  OpenID VARCHAR(64) NULL,
  Invalid INT NOT NULL DEFAULT 0
);
