-- Tables of TelraTix.WebSysModule: the operation log (SysOperateLogCtrl) and the menu tree with
-- the users' rights (MenuTreeCtrl).
CREATE TABLE IF NOT EXISTS SysOperateLog (
	LogID INT AUTO_INCREMENT PRIMARY KEY,
	UserCode INT NOT NULL,
	FunCode VARCHAR(50) NULL,
	LogText TEXT NOT NULL,
	OptTime DATETIME NOT NULL
);

CREATE TABLE IF NOT EXISTS MenuTree (
	FunCode VARCHAR(50) PRIMARY KEY,
	PageUrl VARCHAR(255) NOT NULL
);

CREATE TABLE IF NOT EXISTS MenuTreeRight (
	UserCode INT NOT NULL,
	FunCode VARCHAR(50) NOT NULL,
	CanEdit TINYINT(1) NOT NULL DEFAULT 0,
	PRIMARY KEY (UserCode, FunCode)
);
