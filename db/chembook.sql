-- chembook: the chemical catalog database (connection string ZenmeTroDB)

CREATE TABLE HotKeyWord (
  HotKeyWordID INT AUTO_INCREMENT PRIMARY KEY,
  KeyWord NVARCHAR(100) NOT NULL,
  Language VARCHAR(10) NOT NULL,
  Sort INT NOT NULL DEFAULT 0
);

-- catalog tree: Type F = Chinese catalog, E = English catalog; Compare_TEXT holds the CB number of a leaf
CREATE TABLE ChemBookProductMainClassUnicode (
  MCID INT AUTO_INCREMENT PRIMARY KEY,
  ParentMCID INT NOT NULL DEFAULT 0,
  MCName NVARCHAR(200) NOT NULL,
  Type VARCHAR(10) NOT NULL,
  Compare_TEXT VARCHAR(50) NULL,
  Sort INT NOT NULL DEFAULT 0,
  KEY (ParentMCID, Type)
);

DELIMITER //
CREATE PROCEDURE LP_MT_ChemBookProductMainClassUnicode_ByParentMCID(IN ParentMCID INT, IN Type VARCHAR(10))
BEGIN
  SELECT c.MCID, c.MCName, c.Type, c.Compare_TEXT
  FROM ChemBookProductMainClassUnicode c
  WHERE c.ParentMCID = ParentMCID AND c.Type = Type
  ORDER BY c.Sort, c.MCID;
END //
DELIMITER ;

-- WeChat followers (Tools.SaveWeiXinUserStore / GetWeiXinUserModel)
CREATE TABLE WeiXinUserStore (
  CBOpenID VARCHAR(64) PRIMARY KEY,
  Subscribe INT NOT NULL DEFAULT 0,
  NickName NVARCHAR(100) NULL,
  Sex INT NOT NULL DEFAULT 0,
  SubscribeDate DATETIME NULL,
  HeadImgUrl NVARCHAR(500) NULL,
  Province NVARCHAR(50) NULL,
  City NVARCHAR(50) NULL,
  Country NVARCHAR(50) NULL,
  Remark NVARCHAR(200) NULL,
  UnionID VARCHAR(64) NULL
);

DELIMITER //
CREATE PROCEDURE LP_Save_WeiXinUserStore(IN subscribe INT, IN openid VARCHAR(64), IN nickname VARCHAR(100), IN sex INT, IN subscribeDate DATETIME,
  IN headimgurl VARCHAR(500), IN province VARCHAR(50), IN city VARCHAR(50), IN country VARCHAR(50), IN remark VARCHAR(200), IN unionid VARCHAR(64))
BEGIN
  INSERT INTO WeiXinUserStore (CBOpenID, Subscribe, NickName, Sex, SubscribeDate, HeadImgUrl, Province, City, Country, Remark, UnionID)
  VALUES (openid, subscribe, nickname, sex, subscribeDate, headimgurl, province, city, country, remark, unionid)
  ON DUPLICATE KEY UPDATE Subscribe = VALUES(Subscribe), NickName = VALUES(NickName), Sex = VALUES(Sex), SubscribeDate = VALUES(SubscribeDate),
    HeadImgUrl = VALUES(HeadImgUrl), Province = VALUES(Province), City = VALUES(City), Country = VALUES(Country), Remark = VALUES(Remark), UnionID = VALUES(UnionID);
END //
DELIMITER ;
