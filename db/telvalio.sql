-- telvalio: members, purchase helper and shared lookup data (connection string SqlServerTelvaLio)
-- Tables that test rows fill with fixed ids (tests/data, ranges up to 14999999) number their own rows from 100000000.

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

-- purchase helper inquiries (member centre task counts read User_Name / Supplier_User_Name / InquiryStatus: 0 waiting for quote, 1 quoted, 2 cancelled);
-- InquiryType 0 delegate, 1 direct sale
CREATE TABLE PurchaseHelperInquireList (
  PurchaseHelperInquireListID BIGINT AUTO_INCREMENT PRIMARY KEY,
  User_Name NVARCHAR(100) NOT NULL,
  Supplier_User_Name NVARCHAR(100) NULL,
  ProductName NVARCHAR(500) NULL,
  CAS VARCHAR(50) NULL,
  RoleListId VARCHAR(50) NULL,
  InquiryStatus INT NOT NULL DEFAULT 0,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  CBNumber VARCHAR(50) NULL,
  Purity NVARCHAR(50) NULL,
  PurityId INT NOT NULL DEFAULT 0,
  Remark NVARCHAR(500) NULL,
  CityId INT NOT NULL DEFAULT 0,
  InvoiceTypeId INT NOT NULL DEFAULT 0,
  PublishContact BIT NOT NULL DEFAULT 0,
  NationalityID VARCHAR(10) NULL,
  UISource VARCHAR(100) NULL,
  UserCode VARCHAR(200) NULL,
  Qty INT NOT NULL DEFAULT 0,
  Price VARCHAR(50) NULL,
  SourceType INT NOT NULL DEFAULT 0,
  Deposit FLOAT NOT NULL DEFAULT 0,
  OriginalId VARCHAR(50) NULL,
  BrandId VARCHAR(50) NULL,
  BrandProductPackAgeId VARCHAR(50) NULL,
  InquiryType INT NOT NULL DEFAULT 0,
  KEY (User_Name),
  KEY (Supplier_User_Name)
) AUTO_INCREMENT = 100000000;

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

-- purchase helper orders: a total (customer) order groups the sale orders of one checkout; each sale
-- order (Status 0, 1 cancelled) has its payment line (PayStatus 未付款/已付款, ReceivPrice = amount due);
-- its product lines are the supplier's PurchaseOrderItem rows (see the end of this file)
CREATE TABLE PurchaseHelperCustomerPurchaseOrdersTotal (
  PurchaseHelperCustomerPurchaseOrdersTotalID BIGINT AUTO_INCREMENT PRIMARY KEY,
  User_Name NVARCHAR(100) NOT NULL,
  TotalPrice DECIMAL(18,2) NOT NULL DEFAULT 0,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
) AUTO_INCREMENT = 100000000;

CREATE TABLE PurchaseHelperSaleOrder (
  SaleOrderId BIGINT AUTO_INCREMENT PRIMARY KEY,
  ParentSaleOrderId BIGINT NOT NULL,
  SaleCompanyId NVARCHAR(50) NOT NULL,
  InvoiceType INT NOT NULL,
  User_Name NVARCHAR(100) NOT NULL,
  Status INT NOT NULL DEFAULT 0,
  GoodsRecipientAddressId BIGINT NULL,
  BillingInfoId BIGINT NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (ParentSaleOrderId)
) AUTO_INCREMENT = 100000000;

CREATE TABLE PurchaseHelperSaleOrderPayment (
  SaleOrderPaymentId BIGINT AUTO_INCREMENT PRIMARY KEY,
  SaleOrderId BIGINT NOT NULL,
  PayStatus NVARCHAR(20) NOT NULL,
  ReceivPrice DECIMAL(18,2) NOT NULL,
  PayTime DATETIME NULL,
  KEY (SaleOrderId)
);

-- online payment orders (OrderNumber: the paid sale order ids, |-separated; Status 1 wait, 2 paid, 3 cancelled)
CREATE TABLE OnlinePaymentOrder (
  OnlinePaymentOrderId VARCHAR(50) PRIMARY KEY,
  OrderNumber NVARCHAR(500) NOT NULL,
  IdType INT NOT NULL,
  TotalAmount DECIMAL(18,2) NOT NULL,
  PayAmount DECIMAL(18,2) NOT NULL,
  ReceiptAmount DECIMAL(18,2) NOT NULL DEFAULT 0,
  Status INT NOT NULL,
  OnlinePayChannelId INT NOT NULL DEFAULT 0,
  TradeNo NVARCHAR(100) NULL,
  SellerId NVARCHAR(100) NULL,
  Description NVARCHAR(200) NULL,
  InputTime DATETIME NOT NULL,
  UpdateTime DATETIME NULL,
  KEY (OrderNumber(100))
);

-- the quantities asked for in an inquiry
CREATE TABLE PurchaseHelperInquireListRequired (
  RequiredID BIGINT AUTO_INCREMENT PRIMARY KEY,
  PurchaseHelperInquireListID BIGINT NOT NULL,
  Number FLOAT NOT NULL,
  UnitId INT NOT NULL,
  KEY (PurchaseHelperInquireListID)
);

CREATE TABLE PackAgeUnitOfInquiryProduct (
  PackAgeUnitOfInquiryProductID INT PRIMARY KEY,
  Name VARCHAR(10) NOT NULL,
  Sort INT NOT NULL DEFAULT 0
);
INSERT INTO PackAgeUnitOfInquiryProduct VALUES (1,'g',1),(2,'kg',2),(3,'mg',3),(4,'ml',4),(5,'L',5),(6,'t',6),(7,'MT',7),(8,'U',8);

-- notes on an inquiry (who, when, what)
CREATE TABLE PurchaseHelperInquireListTrack (
  PurchaseHelperInquireListTrackID BIGINT AUTO_INCREMENT PRIMARY KEY,
  PurchaseHelperInquireListID BIGINT NOT NULL,
  CreateDate DATETIME NOT NULL,
  Operater NVARCHAR(100) NOT NULL,
  Remark NVARCHAR(500) NULL,
  PurchaseHelperInquireListTrackDictID INT NOT NULL DEFAULT 0,
  KEY (PurchaseHelperInquireListID)
);

-- suppliers' quotations on an inquiry and their lines
CREATE TABLE PurchaseHelperQuotation (
  PurchaseHelperQuotationID BIGINT AUTO_INCREMENT PRIMARY KEY,
  PurchaseHelperInquireListID BIGINT NOT NULL,
  Owner NVARCHAR(100) NOT NULL,
  SupplierNameOfQuatation NVARCHAR(200) NOT NULL,
  DirectSupplierName NVARCHAR(200) NULL,
  DelieryWayId INT NOT NULL DEFAULT 1,
  DelieryWayName NVARCHAR(50) NULL,
  QuotationDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  TaskOfInquiryID BIGINT NULL,
  InvoiceTypeId INT NOT NULL DEFAULT 0,
  KEY (PurchaseHelperInquireListID)
) AUTO_INCREMENT = 100000000;

CREATE TABLE PurchaseHelperQuotationItem (
  PurchaseHelperQuotationItemID BIGINT AUTO_INCREMENT PRIMARY KEY,
  PurchaseHelperQuotationID BIGINT NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  Currency VARCHAR(10) NOT NULL DEFAULT 'CNY',
  DeliveryDay INT NOT NULL DEFAULT 0,
  Number FLOAT NOT NULL,
  UnitId INT NOT NULL,
  Qty INT NOT NULL DEFAULT 1,
  IsTax BIT NOT NULL DEFAULT 1,
  IsStock BIT NOT NULL DEFAULT 0,
  Purity NVARCHAR(50) NULL,
  BrandId VARCHAR(50) NULL,
  BrandProductPackageId VARCHAR(50) NULL,
  KEY (PurchaseHelperQuotationID)
);

-- products sold directly by a supplier (UserCode), one row per package
CREATE TABLE DirectSalesProduct (
  DirectSalesProductID BIGINT AUTO_INCREMENT PRIMARY KEY,
  UserCode VARCHAR(100) NOT NULL,
  SupplierName NVARCHAR(200) NOT NULL,
  CBNumber VARCHAR(50) NOT NULL,
  ProductName NVARCHAR(500) NOT NULL,
  Cas VARCHAR(50) NULL,
  Purity NVARCHAR(50) NULL,
  Number FLOAT NOT NULL,
  UnitId INT NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  Stock INT NOT NULL DEFAULT 0,
  KEY (CBNumber)
);

-- inquiries of the global (English) site to suppliers (CBSID)
CREATE TABLE InquiryList (
  InquiryListID BIGINT AUTO_INCREMENT PRIMARY KEY,
  InquiryUserName NVARCHAR(100) NOT NULL,
  InquiryEmail NVARCHAR(100) NULL,
  Name NVARCHAR(100) NULL,
  Cas VARCHAR(50) NULL,
  ProductName NVARCHAR(500) NULL,
  CBNumber VARCHAR(50) NULL,
  CBSID VARCHAR(20) NULL,
  Number VARCHAR(50) NULL,
  Unit INT NOT NULL DEFAULT 0,
  PortDescribe NVARCHAR(200) NULL,
  Remark NVARCHAR(1000) NULL,
  InquirySource VARCHAR(100) NULL,
  Status INT NOT NULL DEFAULT 0,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (InquiryUserName)
) AUTO_INCREMENT = 100000000;

-- the sales operator in charge of a customer, and the round-robin record of assignments
CREATE TABLE ChinaBuyOfOperator (
  ID INT PRIMARY KEY,
  InquiryEmail NVARCHAR(100) NULL,
  Operator NVARCHAR(50) NOT NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UserName NVARCHAR(100) NOT NULL,
  KEY (UserName)
);

CREATE TABLE ChinaBuyInquiryDistributionRecords (
  ID INT PRIMARY KEY,
  RowNumber INT NOT NULL,
  Operator NVARCHAR(50) NOT NULL,
  InputTime DATETIME(3) NOT NULL DEFAULT CURRENT_TIMESTAMP(3)
);

-- coupons of the purchase helper (Quantity: how many can be taken in all, NULL = no limit), the ones a member received,
-- and brands/packages no coupon applies to
CREATE TABLE MarketingCoupon (
  MarketingCouponID BIGINT AUTO_INCREMENT PRIMARY KEY,
  Owner NVARCHAR(100) NOT NULL,
  MarketingCouponTypeID INT NOT NULL DEFAULT 0,
  CouponUsePlatformID INT NOT NULL DEFAULT 4,
  BusinessMode INT NOT NULL DEFAULT 1,
  CouponAmountMoney DECIMAL(18,2) NOT NULL,
  BottomAmountMoney DECIMAL(18,2) NOT NULL DEFAULT 0,
  BeginDate DATETIME NOT NULL,
  EndDate DATETIME NOT NULL,
  Quantity INT NULL
);

CREATE TABLE MarketingCouponForCustomer (
  MarketingCouponForCustomerID BIGINT AUTO_INCREMENT PRIMARY KEY,
  MarketingCouponID BIGINT NOT NULL,
  UserName NVARCHAR(100) NOT NULL,
  IsUsed BIT NOT NULL DEFAULT 0,
  ReceiveTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (UserName)
);

CREATE TABLE MarketingCouponNoUse (
  MarketingCouponNoUseID BIGINT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NULL,
  BrandId BIGINT NOT NULL DEFAULT 0,
  BrandProductPackageId BIGINT NOT NULL DEFAULT 0
);

-- large-stock authorization: the link /yhsq/{id}?code= sent to a member; a request records when and from where it came
CREATE TABLE LargeStockSet (
  LargeStockSetID INT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  Code VARCHAR(50) NOT NULL,
  IsRequestAuthorization BIT NOT NULL DEFAULT 0,
  RequestIP VARCHAR(50) NULL,
  RequestTime DATETIME NULL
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

-- supplier side of the purchase helper (issue 16)
-- quote tasks: an inquiry handed to a supplier (Owner); TaskStatus 0 waiting for a quote, 1 quoted, 2 cancelled by the supplier
CREATE TABLE TaskOfInquiry (
  TaskOfInquiryID BIGINT AUTO_INCREMENT PRIMARY KEY,
  PurchaseHelperInquireListID BIGINT NOT NULL,
  Owner NVARCHAR(100) NOT NULL,
  TaskStatus INT NOT NULL DEFAULT 0,
  CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (Owner),
  KEY (PurchaseHelperInquireListID)
) AUTO_INCREMENT = 100000000;

CREATE TABLE DelieryWayOfInquiry (
  DelieryWayOfInquiryID INT PRIMARY KEY,
  Name NVARCHAR(50) NOT NULL,
  Sort INT NOT NULL DEFAULT 0
);
INSERT INTO DelieryWayOfInquiry VALUES (1, '快递', 1), (2, '自提', 2), (3, '物流', 3);

CREATE TABLE InvoiceTypeOfInquiry (
  InvoiceTypeOfInquiryID INT PRIMARY KEY,
  Name NVARCHAR(50) NOT NULL,
  Sort INT NOT NULL DEFAULT 0
);
INSERT INTO InvoiceTypeOfInquiry VALUES (1, '增值税专用发票', 1), (2, '增值税普通发票', 2), (3, '不开发票', 3);

-- global (English) inquiries handed to suppliers: Ification is the key of one supplier's copy; Status 0 wait, 1 quoted, 2 cancelled;
-- EmailVerificationCode is the buyer's login key in the quote notice
CREATE TABLE InquiryListSuppliers (
  InquiryListSuppliersID BIGINT AUTO_INCREMENT PRIMARY KEY,
  InquiryListID BIGINT NOT NULL,
  SupplierUserName NVARCHAR(100) NOT NULL,
  Ification VARCHAR(50) NOT NULL UNIQUE,
  Status INT NOT NULL DEFAULT 0,
  EmailVerificationCode VARCHAR(50) NULL,
  CancelReason NVARCHAR(200) NULL,
  CancelNote NVARCHAR(500) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (SupplierUserName),
  KEY (InquiryListID)
) AUTO_INCREMENT = 100000000;

CREATE TABLE InquiryListQuotation (
  InquiryListQuotationID BIGINT AUTO_INCREMENT PRIMARY KEY,
  InquiryListSuppliersID BIGINT NOT NULL,
  InquiryListID BIGINT NOT NULL,
  SupplierUserName NVARCHAR(100) NOT NULL,
  Price DECIMAL(18,2) NOT NULL,
  Currency VARCHAR(10) NOT NULL,
  Number VARCHAR(50) NULL,
  Unit NVARCHAR(20) NULL,
  Purity NVARCHAR(50) NULL,
  DeliveryDay INT NOT NULL DEFAULT 0,
  Remark NVARCHAR(500) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (InquiryListID)
);

CREATE TABLE Currency (
  CurrencyID INT PRIMARY KEY,
  Code VARCHAR(10) NOT NULL,
  Name NVARCHAR(50) NOT NULL
);
INSERT INTO Currency VALUES (1, 'USD', 'US Dollar'), (2, 'EUR', 'Euro'), (3, 'CNY', 'Chinese Yuan');

-- products a consignment supplier (Owner) offers
CREATE TABLE ResourceOfProduct (
  ResourceOfProductID BIGINT AUTO_INCREMENT PRIMARY KEY,
  Owner NVARCHAR(100) NOT NULL,
  ProductName NVARCHAR(500) NOT NULL,
  Cas VARCHAR(50) NULL,
  CBNumber VARCHAR(50) NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (Owner)
);

-- supplier purchase orders (the supplier's side of a sale order) and their shipments; DeliveryStatus 0 waiting, 1 partly shipped, 2 shipped;
-- a sale order's product lines are the supplier's purchase order items: the buyer's sale order, the amount
-- to pay for the line, the buyer's receipt (ReceiveStatus 1 received), the invoice number and the billing
-- state (NULL not applied, '0' applied and being invoiced, '1' invoiced)
CREATE TABLE PurchaseOrderItem (
  PurchaseOrderItemID BIGINT AUTO_INCREMENT PRIMARY KEY,
  PurchaseHelperQuotationID BIGINT NULL,
  Owner NVARCHAR(100) NOT NULL,
  Customer NVARCHAR(100) NOT NULL,
  ProductName NVARCHAR(500) NOT NULL,
  Cas VARCHAR(50) NULL,
  Number FLOAT NOT NULL,
  UnitId INT NOT NULL,
  Qty INT NOT NULL DEFAULT 1,
  Price DECIMAL(18,2) NOT NULL,
  DeliveryStatus INT NOT NULL DEFAULT 0,
  CreateDate DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  SaleOrderId BIGINT NULL,
  PayPrice DECIMAL(18,2) NOT NULL DEFAULT 0,
  ReceiveStatus INT NOT NULL DEFAULT 0,
  InvoicesNo NVARCHAR(50) NULL,
  BillState VARCHAR(10) NULL,
  PurchaseHelperQuotationItemID BIGINT NULL,
  KEY (Owner),
  KEY (SaleOrderId)
) AUTO_INCREMENT = 100000000;

CREATE TABLE DeliveryCompany (
  DeliveryCompanyID INT PRIMARY KEY,
  Name NVARCHAR(50) NOT NULL
);
INSERT INTO DeliveryCompany VALUES (1, '顺丰速运'), (2, '中通快递'), (3, '圆通速递'), (4, '德邦物流');

CREATE TABLE DeliveryInfoOfPurchaseOrder (
  DeliveryInfoOfPurchaseOrderID BIGINT AUTO_INCREMENT PRIMARY KEY,
  PurchaseOrderItemID BIGINT NOT NULL,
  DateOfDelivery DATETIME NOT NULL,
  DeliverNumber FLOAT NOT NULL,
  UnitId INT NOT NULL,
  DeliveryTypeId INT NOT NULL,
  DeliveryCompanyID INT NULL,
  NumberOfDelivery VARCHAR(50) NULL,
  Remark NVARCHAR(500) NULL,
  KEY (PurchaseOrderItemID)
) AUTO_INCREMENT = 100000000;

-- buyer funds: account statement lines (TradeType 1 income, 2 expense; ToWhere 1 balance, 2 order payment,
-- 3 refund), payments other members made for a buyer's orders, and the members a buyer shares the account with
CREATE TABLE PurchaseHelperBankStatement (
  BankStatementID BIGINT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  TradeType INT NOT NULL,
  ToWhere INT NOT NULL,
  Amount DECIMAL(18,2) NOT NULL,
  Balance DECIMAL(18,2) NOT NULL DEFAULT 0,
  Summary NVARCHAR(200) NULL,
  TradeTime DATETIME NOT NULL,
  KEY (UserName)
);

CREATE TABLE PurchaseHelperSubstitutePayment (
  SubstitutePaymentID BIGINT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  PayUserName NVARCHAR(100) NOT NULL,
  SaleOrderId BIGINT NOT NULL,
  Amount DECIMAL(18,2) NOT NULL,
  PayTime DATETIME NOT NULL,
  KEY (UserName)
);

CREATE TABLE PurchaseHelperShareUser (
  ShareUserID BIGINT AUTO_INCREMENT PRIMARY KEY,
  UserName NVARCHAR(100) NOT NULL,
  ShareUserName NVARCHAR(100) NOT NULL,
  InputTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY (UserName)
);

-- buyer invoices (State 0 normal, 1 exception: returned or wrong) and the order lines each covers (IsCancel 1: taken off)
CREATE TABLE PurchaseHelperInvoice (
  InvoiceId BIGINT AUTO_INCREMENT PRIMARY KEY,
  InvoiceNo NVARCHAR(50) NOT NULL,
  UserName NVARCHAR(100) NOT NULL,
  InvoiceTitle NVARCHAR(200) NULL,
  Amount DECIMAL(18,2) NOT NULL,
  State INT NOT NULL DEFAULT 0,
  ExceptionReason NVARCHAR(200) NULL,
  InvoiceDate DATETIME NOT NULL,
  KEY (InvoiceNo),
  KEY (UserName)
);

CREATE TABLE PurchaseHelperInvoiceRelation (
  InvoiceRelationId BIGINT AUTO_INCREMENT PRIMARY KEY,
  InvoiceId BIGINT NOT NULL,
  PurchaseOrderItemID BIGINT NOT NULL,
  IsCancel BIT NOT NULL DEFAULT 0,
  KEY (InvoiceId)
);

-- a supplier's (Owner's) freight per order to a province (ProvinceID 0: any other province)
CREATE TABLE PurchaseHelperSupplierFreight (
  SupplierFreightID BIGINT AUTO_INCREMENT PRIMARY KEY,
  Owner NVARCHAR(100) NOT NULL,
  ProvinceID INT NOT NULL DEFAULT 0,
  Freight DECIMAL(18,2) NOT NULL,
  KEY (Owner)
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
-- (the wheel's add up to 100; wheel level 4 = coupon, 5 = coins, credited to the member's account;
-- MarketingCouponID = the coupon a coupon prize grants)
CREATE TABLE WeiXinActivityPrize (
  Phase INT NOT NULL,
  Level INT NOT NULL,
  PrizeName NVARCHAR(100) NOT NULL,
  Number INT NOT NULL DEFAULT 0,
  Probability INT NOT NULL DEFAULT 0,
  MarketingCouponID BIGINT NULL,
  PRIMARY KEY (Phase, Level)
);
INSERT INTO WeiXinActivityPrize (Phase, Level, PrizeName, Number, Probability) VALUES (1, 1, '一等奖 移动电源', 10, 2), (1, 2, '二等奖 保温杯', 50, 8), (1, 3, '三等奖 定制笔记本', 200, 20),
  (2, 1, '一等奖 蓝牙音箱', 5, 2), (2, 2, '二等奖 保温杯', 30, 8), (2, 3, '三等奖 定制雨伞', 100, 10), (2, 4, '50元优惠券', 1000, 30), (2, 5, '100金币', 100000, 50),
  (3, 1, '福卡 福', 1000, 20), (3, 2, '福卡 禄', 1000, 20), (3, 3, '福卡 寿', 1000, 20), (3, 4, '福卡 喜', 1000, 20), (3, 5, '福卡 财', 1000, 20);
-- the wheel's 50元优惠券 (all platforms; Quantity 0: the coupon centre hands none out, only the wheel grants it)
INSERT INTO MarketingCoupon (MarketingCouponID, Owner, CouponAmountMoney, BeginDate, EndDate, Quantity) VALUES (1, 'sales@zenmetro.com', 50, '2018-12-24', '2099-12-31', 0);
UPDATE WeiXinActivityPrize SET MarketingCouponID = 1 WHERE Phase = 2 AND Level = 4;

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

-- mails sent to suppliers about inquiries (MailTo: the addresses, each followed by ','; IsSend 1 sent)
CREATE TABLE SupplierSendEmail (
  SupplierSendEmailID BIGINT AUTO_INCREMENT PRIMARY KEY,
  FromUserName NVARCHAR(100) NULL,
  ToUserName NVARCHAR(1000) NULL,
  MailTo NVARCHAR(2000) NULL,
  MailSubject NVARCHAR(200) NULL,
  MailBody TEXT NULL,
  StrFileName NVARCHAR(300) NULL,
  IsSend BIT NOT NULL DEFAULT 0,
  ErrorMessage NVARCHAR(2000) NULL,
  SendTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);
