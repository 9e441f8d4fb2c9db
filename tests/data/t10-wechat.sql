-- WeChat (issue 10): a member whose QR scenes bind a WeChat user, the scenes of each type, stored followers.
DELETE FROM telvalio.WeiXinRQCodeScene WHERE SceneID LIKE '109%';
DELETE FROM telvalio.WeiXinActivitySceneRQCode WHERE SceneID LIKE '109%';
DELETE FROM telvalio.WeiXinSubscribeMsg WHERE OpenID LIKE 'oT10%';
DELETE FROM chembook.WeiXinUserStore WHERE CBOpenID LIKE 'oT10%';
DELETE m FROM chembook.WeiXin_ForeverSourceMaterial m JOIN chembook.WeiXin_ForeverSourceMaterialDetails d ON d.MediaId = m.MediaId WHERE d.Title LIKE 'T10%';
DELETE FROM chembook.WeiXin_ForeverSourceMaterialDetails WHERE Title LIKE 'T10%';
UPDATE telvalio.TelvaLioUser SET OpenID = NULL WHERE OpenID LIKE 'oT10%';
INSERT INTO telvalio.TelvaLioUser (user_name, password, Mobile, Email, IsPhoneVerification, IsLock, RegisterTime)
VALUES ('T10buyer', '2569DA5163A08B0CA66F02575D3404B1', '13900010001', 't10buyer@example.com', 1, 0, NOW())
ON DUPLICATE KEY UPDATE OpenID = NULL, IsLock = 0;
DELETE FROM telvalio.PurchaseHelperInquireList WHERE PurchaseHelperInquireListID = 109101;
INSERT INTO telvalio.PurchaseHelperInquireList (PurchaseHelperInquireListID, User_Name, ProductName, CAS, Remark) VALUES (109101, 'T10buyer', 'T10丙酮', '67-64-1', 'T10尽快');
INSERT INTO telvalio.WeiXinRQCodeScene (SceneID, Type, UserName, SceneReplyMsg) VALUES
  ('109001', 1, 'T10buyer', ''), ('109002', 2, 'T10buyer', '109101'), ('109003', 3, NULL, ''),
  ('109004', 4, NULL, ''), ('109005', 5, 'T10buyer', ''), ('109006', 1, 'T10nobody', '');
INSERT INTO chembook.WeiXinUserStore (CBOpenID, Subscribe, NickName, Sex, SubscribeDate, HeadImgUrl, Province, City, Country, Remark, UnionID)
VALUES ('oT10stored1', 1, 'T10旧昵称', 0, '2020-01-01', '', '', '', '', '', '');
