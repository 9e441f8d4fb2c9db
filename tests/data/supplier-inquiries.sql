-- The inquiring member (password Test1234abc) and no inquiries of theirs yet (issue 9).
DELETE FROM WebUserEnquiryContent WHERE UserName = 'T9buyer';
DELETE FROM WebUserEnquiry WHERE UserName = 'T9buyer';
INSERT INTO telvalio.TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, EmailVerificationStatus, IsLock, RegisterTime, CompanyName_CN)
VALUES ('T9buyer', '2569DA5163A08B0CA66F02575D3404B1', '13900009001', 't9buyer@example.com', 1, 0, 0, NOW(), 'T9采购有限公司')
ON DUPLICATE KEY UPDATE password = VALUES(password), IsLock = VALUES(IsLock);
