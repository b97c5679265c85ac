-- Org Settings - Zoho API (page 51): the settings of the Zoho collector (one row a key) and its
-- modules (one row a Zoho API module, with the scope it needs and the result of its last Test).
-- Safe to apply again: tables and seed rows are created only when missing.

-- Secrets (Zoho_ClientSecret, Zoho_RefreshToken) are stored protected, never as their text.
CREATE TABLE IF NOT EXISTS TA_ZohoApiSettings (
    SettingKey   VARCHAR(100) NOT NULL PRIMARY KEY,
    SettingValue TEXT NULL,
    ModifiedBy   VARCHAR(50) NULL,
    ModifiedOn   DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- GrantedScope and TokenStatus: what the module's last Test recorded.
CREATE TABLE IF NOT EXISTS TA_ZohoApiModules (
    ModuleCode    VARCHAR(50) NOT NULL PRIMARY KEY,
    ModuleName    VARCHAR(200) NOT NULL,
    RequiredScope VARCHAR(200) NOT NULL,
    IsEnabled     TINYINT(1) NOT NULL DEFAULT 0,
    SortOrder     INT NOT NULL DEFAULT 0,
    GrantedScope  TEXT NULL,
    TokenStatus   VARCHAR(1000) NULL,
    ModifiedBy    VARCHAR(50) NULL,
    ModifiedOn    DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- Enabled as the page's defaults leave them: attendance, the WFH Request API source (WFH_ONDUTY)
-- and the employee sync (FORMS).
INSERT IGNORE INTO TA_ZohoApiModules (ModuleCode, ModuleName, RequiredScope, IsEnabled, SortOrder) VALUES
    ('ATTENDANCE',      'Attendance punches',               'ZOHOPEOPLE.attendance.READ', 1, 1),
    ('WFH_FORM',        'WFH - Custom Form',                'ZOHOPEOPLE.forms.READ',      0, 2),
    ('WFH_ONDUTY',      'WFH - On Duty / WFH Request API',  'ZOHOPEOPLE.attendance.READ', 1, 3),
    ('FORMS',           'Forms (employee master sync)',     'ZOHOPEOPLE.forms.READ',      1, 4),
    ('ATTENDANCE_PUSH', 'Clock IN / OUT push',              'ZOHOPEOPLE.attendance.ALL',  0, 5);

INSERT IGNORE INTO TA_PageRights (PageId, UserGroupId, viewPrv, addPrv, modifyPrv) VALUES (51, 1, 1, 1, 1);

DROP PROCEDURE IF EXISTS Proc_TA_ZohoApiGetSettings;
DROP PROCEDURE IF EXISTS Proc_TA_ZohoApiSaveSetting;
DROP PROCEDURE IF EXISTS Proc_TA_ZohoApiGetModules;
DROP PROCEDURE IF EXISTS Proc_TA_ZohoApiSaveModule;
DROP PROCEDURE IF EXISTS Proc_TA_ZohoApiSaveModuleTokenResult;
DELIMITER //
CREATE PROCEDURE Proc_TA_ZohoApiGetSettings()
BEGIN
    SELECT s.SettingKey, s.SettingValue FROM TA_ZohoApiSettings s;
END //

-- Inserts the key or updates its value, with who changed it and when.
CREATE PROCEDURE Proc_TA_ZohoApiSaveSetting(IN SettingKey VARCHAR(100), IN SettingValue TEXT, IN LoginId VARCHAR(50))
BEGIN
    INSERT INTO TA_ZohoApiSettings (SettingKey, SettingValue, ModifiedBy, ModifiedOn)
    VALUES (SettingKey, SettingValue, LoginId, NOW())
    ON DUPLICATE KEY UPDATE SettingValue = VALUES(SettingValue), ModifiedBy = VALUES(ModifiedBy), ModifiedOn = VALUES(ModifiedOn);
END //

CREATE PROCEDURE Proc_TA_ZohoApiGetModules()
BEGIN
    SELECT m.ModuleCode, m.ModuleName, m.RequiredScope, m.IsEnabled, m.GrantedScope, m.TokenStatus
    FROM TA_ZohoApiModules m
    ORDER BY m.SortOrder, m.ModuleCode;
END //

-- A NULL name, scope or sort order leaves the stored value as it is.
CREATE PROCEDURE Proc_TA_ZohoApiSaveModule(IN ModuleCode VARCHAR(50), IN IsEnabled TINYINT, IN ModuleName VARCHAR(200),
    IN RequiredScope VARCHAR(200), IN SortOrder INT, IN LoginId VARCHAR(50))
BEGIN
    UPDATE TA_ZohoApiModules m
    SET m.IsEnabled = IsEnabled, m.ModuleName = IFNULL(ModuleName, m.ModuleName),
        m.RequiredScope = IFNULL(RequiredScope, m.RequiredScope), m.SortOrder = IFNULL(SortOrder, m.SortOrder),
        m.ModifiedBy = LoginId, m.ModifiedOn = NOW()
    WHERE m.ModuleCode = ModuleCode;
END //

-- Stores the granted scope and the status as given (NULL included).
CREATE PROCEDURE Proc_TA_ZohoApiSaveModuleTokenResult(IN ModuleCode VARCHAR(50), IN GrantedScope TEXT, IN TokenStatus VARCHAR(1000))
BEGIN
    UPDATE TA_ZohoApiModules m
    SET m.GrantedScope = GrantedScope, m.TokenStatus = TokenStatus
    WHERE m.ModuleCode = ModuleCode;
END //
DELIMITER ;
