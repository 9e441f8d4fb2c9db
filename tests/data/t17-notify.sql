-- Suppliers notified of an inquiry (WeChat): an inquiry, two members with products of its CAS, one of them a subscribed WeChat user.
DELETE FROM telvalio.PurchaseHelperInquireListRequired WHERE PurchaseHelperInquireListID = 179001;
DELETE FROM telvalio.PurchaseHelperInquireList WHERE PurchaseHelperInquireListID = 179001;
DELETE FROM telvalio.ResourceOfProduct WHERE Owner LIKE 'T17%';
DELETE FROM telvalio.TelvaLioUser WHERE user_name LIKE 'T17%';
DELETE FROM chembook.WeiXinUserStore WHERE CBOpenID LIKE 'oT17%';
INSERT INTO telvalio.TelvaLioUser (user_name, password, Email, IsLock, OpenID, RegisterTime) VALUES
  ('T17buyer', '2569DA5163A08B0CA66F02575D3404B1', 't17buyer@example.com', 0, NULL, NOW()),
  ('T17supplier', '2569DA5163A08B0CA66F02575D3404B1', 't17supplier@example.com', 0, 'oT17subscribed', NOW()),
  ('T17left', '2569DA5163A08B0CA66F02575D3404B1', 't17left@example.com', 0, 'oT17unsubscribed', NOW());
INSERT INTO chembook.WeiXinUserStore (CBOpenID, Subscribe, NickName) VALUES ('oT17subscribed', 1, 'T17供应商'), ('oT17unsubscribed', 0, 'T17已退订');
INSERT INTO telvalio.ResourceOfProduct (Owner, ProductName, Cas) VALUES ('T17supplier', 'T17寄售品', '179171-17-1'), ('T17left', 'T17寄售品', '179171-17-1');
INSERT INTO telvalio.PurchaseHelperInquireList (PurchaseHelperInquireListID, User_Name, ProductName, CAS, InputTime) VALUES (179001, 'T17buyer', 'T17测试品', '179171-17-1', NOW());
INSERT INTO telvalio.PurchaseHelperInquireListRequired (PurchaseHelperInquireListID, Number, UnitId) VALUES (179001, 5, 2);
