-- Foundation: user groups, users, page rights, the employee master and the punches collected
-- from Zoho. Safe to apply again: tables and seed rows are created only when missing.

CREATE TABLE IF NOT EXISTS TA_UserGroups (
    UserGroupId   INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    UserGroupName VARCHAR(100) NOT NULL UNIQUE
);

-- The rights of a user group on a page: 1 = allowed; NULL or 0 = not allowed.
CREATE TABLE IF NOT EXISTS TA_PageRights (
    PageId      INT NOT NULL,
    UserGroupId INT NOT NULL,
    viewPrv     TINYINT NULL,
    addPrv      TINYINT NULL,
    modifyPrv   TINYINT NULL,
    PRIMARY KEY (PageId, UserGroupId)
);

-- CustomizableField1 holds the employee's Zoho ID.
CREATE TABLE IF NOT EXISTS TA_EmployeeMaster (
    EmpAutoId          INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    EmployeeId         VARCHAR(50) NOT NULL UNIQUE,
    EmployeeName       VARCHAR(200) NOT NULL,
    SwipeCard          VARCHAR(50) NULL,
    CustomizableField1 VARCHAR(100) NULL,
    AddedOn            DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY IX_EmployeeMaster_Zoho (CustomizableField1)
);

-- PasswordHash = SHA-256 (hex) of PasswordSalt followed by the password.
CREATE TABLE IF NOT EXISTS TA_Users (
    UserId         INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    LoginName      VARCHAR(100) NOT NULL UNIQUE,
    PasswordSalt   VARCHAR(32) NOT NULL,
    PasswordHash   CHAR(64) NOT NULL,
    UserGroupId    INT NOT NULL,
    EmpAutoId      INT NOT NULL,
    ParentLevelId  INT NOT NULL DEFAULT 0,
    LevelRights    VARCHAR(500) NOT NULL DEFAULT '',
    GradeLevel     VARCHAR(50) NOT NULL DEFAULT '',
    ReportsBasedOn TINYINT NOT NULL DEFAULT 1
);

-- The punches the Zoho collector stores, with the status it recorded on each.
CREATE TABLE IF NOT EXISTS TA_ZohoPunches (
    ZohoPunchId    BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ZohoEntryId    VARCHAR(100) NOT NULL,
    ZohoEmployeeId VARCHAR(100) NOT NULL,
    PunchType      VARCHAR(10) NOT NULL,
    PunchDateTime  DATETIME NOT NULL,
    ActualLocation VARCHAR(200) NULL,
    PunchSource    VARCHAR(100) NULL,
    Status         VARCHAR(100) NULL,
    CollectedOn    DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    KEY IX_ZohoPunches_Date (PunchDateTime)
);

INSERT IGNORE INTO TA_UserGroups (UserGroupId, UserGroupName) VALUES (1, 'SuperAdmin');
INSERT IGNORE INTO TA_PageRights (PageId, UserGroupId, viewPrv, addPrv, modifyPrv) VALUES
    (30, 1, 1, 1, 1), (51, 1, 1, 1, 1), (79, 1, 1, 1, 1);
INSERT IGNORE INTO TA_EmployeeMaster (EmpAutoId, EmployeeId, EmployeeName) VALUES (1, 'ADMIN', 'Administrator');
INSERT IGNORE INTO TA_Users (UserId, LoginName, PasswordSalt, PasswordHash, UserGroupId, EmpAutoId)
    VALUES (1, 'admin', '5f1c9a7e', SHA2(CONCAT('5f1c9a7e', 'Admin@123'), 256), 1, 1);

-- Sign-in: the user's row, named as the session keys, when the password matches.
DROP PROCEDURE IF EXISTS Proc_TA_Login;
DELIMITER //
CREATE PROCEDURE Proc_TA_Login(IN LoginName VARCHAR(100), IN Password VARCHAR(100))
BEGIN
    SELECT u.EmpAutoId AS EmpAutoID, e.EmployeeId AS EmployeeCodeId, u.UserGroupId AS userGroup_Id,
           g.UserGroupName, u.GradeLevel, u.ParentLevelId AS parentLevelId, u.LevelRights,
           IF(u.ReportsBasedOn = 1, 'True', 'False') AS ReportsBasedOn
    FROM TA_Users u
    JOIN TA_UserGroups g ON g.UserGroupId = u.UserGroupId
    JOIN TA_EmployeeMaster e ON e.EmpAutoId = u.EmpAutoId
    WHERE u.LoginName = LoginName AND u.PasswordHash = SHA2(CONCAT(u.PasswordSalt, Password), 256);
END //
DELIMITER ;
