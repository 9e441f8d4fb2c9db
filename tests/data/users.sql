-- Test members (password Test1234abc, stored as HashPasswordForStoringInConfigFile(pwd, "md5")).
-- The code keeps no buyer/supplier flag on a member: T4supplier is an ordinary member with a company.
-- Re-loadable without a moment in which the users are missing (other tests may be logging in); only failed
-- logins (which count towards the lock) are cleared, a successful one another test just made stays.
DELETE FROM LoginRecord WHERE UserName IN ('T4buyer', 'T4supplier', 'T4locked') AND Status <> 0;
INSERT INTO TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, EmailVerificationStatus, IsLock, RegisterTime, CompanyName_CN, CompanyName_EN)
VALUES ('T4buyer', '2569DA5163A08B0CA66F02575D3404B1', '13900004001', 't4buyer@example.com', 1, 0, 0, NOW(), 'T4采购有限公司', 'T4 Buyer Ltd'),
       ('T4supplier', '2569DA5163A08B0CA66F02575D3404B1', '13900004002', 't4supplier@example.com', 1, 1, 0, NOW(), 'T4供应有限公司', 'T4 Supplier Ltd'),
       ('T4locked', '2569DA5163A08B0CA66F02575D3404B1', '13900004003', 't4locked@example.com', 0, 0, 1, NOW(), NULL, NULL)
ON DUPLICATE KEY UPDATE password = VALUES(password), Mobile = VALUES(Mobile), Email = VALUES(Email), IsPhoneVerification = VALUES(IsPhoneVerification),
  EmailVerificationStatus = VALUES(EmailVerificationStatus), IsLock = VALUES(IsLock), CompanyName_CN = VALUES(CompanyName_CN), CompanyName_EN = VALUES(CompanyName_EN);
