-- Rows of the account tests (issue 4): own members, inquiries for the member centre, a province with a city,
-- and no rows left from earlier runs (registrations, phone logins, free-member applications, WeChat notices).
DELETE FROM TelvaLioUser WHERE user_name IN ('t4reg@example.com', 't4regen@example.com', '13900004201');
DELETE FROM MobileValidateCode_User WHERE mobile IN ('13900004101', '13900004102', '13900004201', '13900004302');
DELETE FROM LoginRecord WHERE UserName IN ('T4pwd', 'T4wx');
DELETE FROM FreeMemberApply WHERE UserName = 'T4pwd';
DELETE FROM WeiXinSubscribeMsg WHERE OpenID = 'oT4wxOpenId';
INSERT INTO TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, EmailVerificationStatus, IsLock, OpenID, RegisterTime, CompanyName_CN)
VALUES ('T4pwd', '2569DA5163A08B0CA66F02575D3404B1', '13900004301', 't4pwd@example.com', 0, 1, 0, NULL, NOW(), 'T4密码有限公司'),
       ('T4wx', '2569DA5163A08B0CA66F02575D3404B1', '13900004302', 't4wx@example.com', 1, 0, 0, 'oT4wxOpenId', NOW(), 'T4微信有限公司')
ON DUPLICATE KEY UPDATE password = VALUES(password), OpenID = VALUES(OpenID), IsLock = 0, RealName = NULL, NationalityID = 0;
REPLACE INTO PurchaseHelperContact (Owner, CompanyName, Contact) VALUES ('T4pwd', 'T4密码有限公司', 'T4联系人');
DELETE FROM PurchaseHelperInquireList WHERE PurchaseHelperInquireListID BETWEEN 49001 AND 49099;
INSERT INTO PurchaseHelperInquireList (PurchaseHelperInquireListID, User_Name, Supplier_User_Name, ProductName, CAS, InquiryStatus)
VALUES (49001, 'T4pwd', 'T4wx', 'T4乙醇', '64-17-5', 0), (49002, 'T4pwd', 'T4wx', 'T4丙酮', '67-64-1', 0), (49003, 'T4pwd', 'T4wx', 'T4甲苯', '108-88-3', 1);
DELETE FROM City WHERE CityId = 940101;
DELETE FROM Province WHERE provId = 9401;
INSERT INTO Province VALUES (9401, '浙江T4', 'ZhejiangT4');
INSERT INTO City VALUES (940101, 9401, '杭州T4', 'HangzhouT4');
