DELETE FROM PurchaseHelperGoodsRecipientAddress WHERE Owner IN ('T15buyer', 'T15other') OR PurchaseHelperGoodsRecipientAddressID IN (159001, 159002);
DELETE FROM PurchaseHelperBillingInfo WHERE Owner IN ('T15buyer', 'T15other') OR PurchaseHelperBillingInfoID IN (159001, 159002);
DELETE FROM PurchaseHelperCollectionsAccount WHERE Owner IN ('T15buyer', 'T15other') OR PurchaseHelperCollectionsAccountID IN (159001, 159002);
DELETE FROM PurchaseHelperContact WHERE Owner IN ('T15buyer', 'T15other');
DELETE FROM MobileValidateCode_User WHERE mobile LIKE '1391500%';
DELETE FROM EmailValidateCode_User WHERE email LIKE 't15%';
DELETE FROM Province WHERE provId = 1591;
DELETE FROM City WHERE CityId = 159101;
DELETE FROM County WHERE countyId = 15910101;
INSERT INTO Province VALUES (1591, '浙江T15', 'ZhejiangT15');
INSERT INTO City VALUES (159101, 1591, '杭州T15', 'HangzhouT15');
INSERT INTO County VALUES (15910101, 159101, '西湖区T15', 'XihuT15', '0571');
INSERT INTO PurchaseHelperGoodsRecipientAddress (PurchaseHelperGoodsRecipientAddressID, Owner, Recipient, Mobile, ProvinceID, CityID, CountyID, Address, ZipCode, IsDefault) VALUES
  (159001, 'T15buyer', '张三T15', '13915000001', 1591, 159101, 15910101, '文三路1号T15', '310000', 1),
  (159002, 'T15buyer', '李四T15', '13915000002', 1591, 159101, 15910101, '文二路2号T15', '310001', 0),
  (159003, 'T15other', '他人T15', '13915000007', 1591, 159101, 15910101, '他址T15', '310002', 1);
INSERT INTO PurchaseHelperBillingInfo (PurchaseHelperBillingInfoID, Owner, BillingType, CompanyName, TaxNumber, RegisteredAddress, RegisteredPhone, BankName, BankAccount, IsDefault) VALUES
  (159001, 'T15buyer', 1, '杭州化工T15', '91330100T15A', '杭州文三路T15', '0571-15150001', '工商银行T15', '6222150001', 1),
  (159002, 'T15buyer', 0, '宁波试剂T15', '91330200T15B', '宁波中山路T15', '0574-15150002', '农业银行T15', '6228150002', 0),
  (159003, 'T15other', 1, '他人公司T15', '91330300T15C', '温州T15', '0577-15150003', '中国银行T15', '6216150003', 1);
INSERT INTO PurchaseHelperCollectionsAccount (PurchaseHelperCollectionsAccountID, Owner, BankName, RegistrationName, BankAccountNo, IsDefault) VALUES
  (159001, 'T15buyer', '招商银行T15', '张三T15', '6225150001', 1),
  (159002, 'T15buyer', '建设银行T15', '张三T15', '6227150002', 0),
  (159003, 'T15other', '交通银行T15', '他人T15', '6222150003', 1),
  (159004, 'T15other', '浦发银行T15', '他人T15', '6222150004', 0);
INSERT INTO PurchaseHelperContact (Owner, CompanyName, Contact, Mobile, QQ, Email) VALUES
  ('T15buyer', '杭州化工T15', '王五T15', '13915000003', '1515', 't15contact@example.com'),
  ('T15other', '他人公司T15', '他人T15', '13915000007', '1516', 't15other@example.com');
INSERT INTO TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, EmailVerificationStatus, IsLock, RegisterTime)
VALUES ('T15buyer', '2569DA5163A08B0CA66F02575D3404B1', '13915000009', 't15buyer@example.com', 0, 0, 0, NOW()),
       ('T15other', '2569DA5163A08B0CA66F02575D3404B1', '13915000008', 't15other@example.com', 1, 1, 0, NOW())
ON DUPLICATE KEY UPDATE password = VALUES(password), Mobile = VALUES(Mobile), Email = VALUES(Email), IsPhoneVerification = VALUES(IsPhoneVerification),
  EmailVerificationStatus = VALUES(EmailVerificationStatus), IsLock = VALUES(IsLock);
