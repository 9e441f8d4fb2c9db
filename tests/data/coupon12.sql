-- Issue 12: coupons, an inquiry with a quote for the coupon picker, brand/package exclusions and a large-stock authorization link.
-- Member T12buyer (password Test1234abc). Re-loadable: rows of this issue are deleted first.
INSERT INTO TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, EmailVerificationStatus, IsLock, RegisterTime, CompanyName_CN)
VALUES ('T12buyer', '2569DA5163A08B0CA66F02575D3404B1', '13900012001', 't12buyer@example.com', 1, 0, 0, NOW(), 'T12采购有限公司')
ON DUPLICATE KEY UPDATE password = VALUES(password), IsLock = 0;
DELETE FROM MarketingCouponForCustomer WHERE MarketingCouponID BETWEEN 129000 AND 129999 OR UserName LIKE 'T12%';
DELETE FROM MarketingCoupon WHERE MarketingCouponID BETWEEN 129000 AND 129999;
-- CouponUsePlatformID: 1 M site, 2 WeChat, 4 all platforms
INSERT INTO MarketingCoupon (MarketingCouponID, Owner, MarketingCouponTypeID, CouponUsePlatformID, BusinessMode, CouponAmountMoney, BottomAmountMoney, BeginDate, EndDate, Quantity) VALUES
 (129001, 'T12平台', 1, 4, 1, 12.50, 100, '2020-01-01', '2099-12-31', NULL),
 (129002, 'T12微信', 1, 2, 1, 22.50, 200, '2020-01-01', '2099-12-31', NULL),
 (129003, 'T12限量', 1, 1, 1, 32.50, 300, '2020-01-01', '2099-12-31', 1),
 (129004, 'T12过期', 1, 4, 1, 42.50, 400, '2020-01-01', '2020-12-31', NULL),
 (129005, 'T12已领', 1, 5, 1, 52.50, 500, '2020-01-01', '2099-12-31', NULL);
INSERT INTO MarketingCouponForCustomer (MarketingCouponID, UserName, IsUsed, ReceiveTime) VALUES
 (129003, 'T12other', 0, NOW()), (129005, 'T12buyer', 0, NOW());
DELETE FROM MarketingCouponNoUse WHERE BrandId = 129101 OR BrandProductPackageId = 129201;
INSERT INTO MarketingCouponNoUse (UserName, BrandId, BrandProductPackageId) VALUES ('T12buyer', 129101, 0), (NULL, 0, 129201);
DELETE FROM PurchaseHelperQuotation WHERE PurchaseHelperInquireListID = 129001;
DELETE FROM PurchaseHelperInquireList WHERE PurchaseHelperInquireListID = 129001;
INSERT INTO PurchaseHelperInquireList (PurchaseHelperInquireListID, User_Name, ProductName, CAS, InquiryStatus, InputTime) VALUES (129001, 'T12buyer', 'T12苯甲酸', '65-85-0', 1, NOW());
INSERT INTO PurchaseHelperQuotation (PurchaseHelperQuotationID, PurchaseHelperInquireListID, Owner, SupplierNameOfQuatation, DirectSupplierName, DelieryWayId, DelieryWayName)
VALUES (129001, 129001, 'T12supplier', 'T12供应商', 'T12直销商', 1, '快递');
DELETE FROM LargeStockSet WHERE LargeStockSetID = 129001;
INSERT INTO LargeStockSet (LargeStockSetID, UserName, Code) VALUES (129001, 'T12supplier', 'T12code');
