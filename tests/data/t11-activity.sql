-- WeChat campaigns (issue 11): stored followers, vote suppliers and votes, drawn prizes, comments, Expo scans, draw winners.
DELETE FROM chembook.WeiXinUserStore WHERE CBOpenID LIKE 'oT11%';
DELETE FROM chembook.ChemBookSupplier WHERE CBSID = 119001;
DELETE FROM telvalio.WeiXinActivityScratch WHERE OpenID LIKE 'oT11%';
DELETE FROM telvalio.WeiXinActivityScratchPrize WHERE OpenID LIKE 'oT11%';
DELETE FROM telvalio.WeiXinActivityExpoScan WHERE OpenID LIKE 'oT11%';
DELETE FROM telvalio.WeiXinActivityCollectZan WHERE OpenID LIKE 'oT11%';
DELETE FROM telvalio.WeiXinActivityCollectZanComment WHERE OpenID LIKE 'oT11%';
DELETE FROM telvalio.SupplierOfSelectionVote WHERE SupplierOfSelectionID BETWEEN 119000 AND 119999;
DELETE FROM telvalio.SupplierOfSelection WHERE ID BETWEEN 119000 AND 119999;
DELETE FROM telvalio.SelectionResultOfSupplier WHERE ID BETWEEN 119000 AND 119999;
DELETE FROM telvalio.MobileValidateCode_User WHERE mobile LIKE '1390001100%';
DELETE FROM telvalio.TelvaLioUser WHERE user_name LIKE '1390001100%';
DELETE FROM telvalio.MarketingCouponForCustomer WHERE UserName = 'T4buyer' AND MarketingCouponID = 1;
INSERT INTO chembook.WeiXinUserStore (CBOpenID, Subscribe, NickName, Sex, SubscribeDate) VALUES
  ('oT11scratch', 1, 'T11刮卡人', 0, NOW()), ('oT11expo', 1, 'T11展会人', 0, NOW()), ('oT11zan', 1, 'T11点赞人', 0, NOW()),
  ('oT11vote', 1, 'T11投票人', 0, NOW()), ('oT11wheel', 1, 'T11转盘人', 0, NOW()), ('oT11prize', 1, 'T11领奖人', 0, NOW()),
  ('oT11coupon', 1, 'T11领券人', 0, NOW()), ('oT11reg', 1, 'T11注册人', 0, NOW()), ('oT11gone', 0, 'T11已取关', 0, NOW());
INSERT INTO chembook.ChemBookSupplier (CBSID, SupplierCName) VALUES (119001, 'T11展商化工');
INSERT INTO telvalio.WeiXinActivityExpoScan (ActivityID, OpenID, CBSID, InputTime) VALUES (3, 'oT11expo', 119001, '2019-06-18 10:00');
INSERT INTO telvalio.WeiXinActivityScratchPrize (PrizeID, Phase, OpenID, Level, ExtractTime, Receive) VALUES
  (119001, 1, 'oT11scratch', 3, '2018-05-01', 0), (119002, 3, 'oT11expo', 1, '2019-06-18 10:00', 0), (119003, 3, 'oT11expo', 2, '2019-06-18 10:05', 1),
  (119004, 2, 'oT11prize', 2, NOW(), 0), (119005, 2, 'oT11coupon', 4, NOW(), 0);
INSERT INTO telvalio.WeiXinActivityCollectZanComment (ID, ActivityID, OpenID, Content, ImgUrl, Zan, InputTime) VALUES
  (119001, 4, 'oT11zan', 'T11评论甲', '', 3, '2020-03-07'), (119002, 4, 'oT11expo', 'T11评论乙', '', 1, '2020-03-08');
INSERT INTO telvalio.WeiXinActivityCollectZan (CommentID, OpenID, InputTime) VALUES (119002, 'oT11zan', '2020-03-08');
INSERT INTO telvalio.SupplierOfSelection (ID, ActivityNumber, SupplierName, NumberOfVotes) VALUES
  (119001, '201801', 'T11优选甲', 5), (119002, '201801', 'T11优选乙', 9), (119011, '201701', 'T11投票丙', 3);
INSERT INTO telvalio.SupplierOfSelectionVote (SupplierOfSelectionID, IP, OpenID, VoteTime) VALUES
  (119001, '127.0.0.1', 'oT11wheel', NOW()), (119001, '127.0.0.1', 'oT11wheel', NOW()), (119001, '127.0.0.1', 'oT11wheel', NOW()),
  (119002, '127.0.0.1', 'oT11wheel', NOW()), (119002, '127.0.0.1', 'oT11wheel', NOW()), (119002, '127.0.0.1', 'oT11wheel', NOW()),
  (119001, '127.0.0.1', 'oT11vote', NOW());
INSERT INTO telvalio.SelectionResultOfSupplier (ID, ActivityNumber, SupplierName, UserName, OpenID, Invalid) VALUES
  (119001, '201701', 'T11投票丙', 'T4buyer', 'oT11gone', 0), (119002, '201701', 'T11投票丙', '', 'oT11luck', 0);
