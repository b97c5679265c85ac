-- Detailed Attendance: the employee masters of the report filters, the leave types of the processed
-- attendance, the groups of individual users, the licence's pages and the report's procedures.

-- A group of individual users: its users see only their own record.
ALTER TABLE TA_UserGroups ADD COLUMN IF NOT EXISTS IndividualUser TINYINT NOT NULL DEFAULT 0;

-- The pages the licence holds; the schema ships none.
CREATE TABLE IF NOT EXISTS TA_LicensedPages (
    PageId INT NOT NULL PRIMARY KEY
);

CREATE TABLE IF NOT EXISTS TA_EmployeeCategories (
    CategoryId   INT NOT NULL PRIMARY KEY,
    CategoryName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS TA_EmployeeTypes (
    TypeId   INT NOT NULL PRIMARY KEY,
    TypeName VARCHAR(100) NOT NULL
);

CREATE TABLE IF NOT EXISTS TA_Designations (
    TitleId   INT NOT NULL PRIMARY KEY,
    TitleName VARCHAR(100) NOT NULL
);

-- The leave types; the attendance processing sets the type of a Leave day.
CREATE TABLE IF NOT EXISTS TA_LeaveTypes (
    LeaveTypeId INT NOT NULL PRIMARY KEY,
    LeaveCode   VARCHAR(20) NOT NULL UNIQUE,
    LeaveName   VARCHAR(100) NOT NULL
);

ALTER TABLE TA_DailyAttendance ADD COLUMN IF NOT EXISTS LeaveTypeId INT NULL;

DROP PROCEDURE IF EXISTS Proc_TA_CheckIndividualUser;
DELIMITER //
CREATE PROCEDURE Proc_TA_CheckIndividualUser(IN UserGroupName VARCHAR(100))
BEGIN
    SELECT g.IndividualUser FROM TA_UserGroups g WHERE g.UserGroupName = UserGroupName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS Proc_TA_CheckPageExistsInLicense;
DELIMITER //
CREATE PROCEDURE Proc_TA_CheckPageExistsInLicense(IN PageId INT)
BEGIN
    SELECT l.PageId FROM TA_LicensedPages l WHERE l.PageId = PageId;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS Proc_TA_SelectEmployeeCategories;
DELIMITER //
CREATE PROCEDURE Proc_TA_SelectEmployeeCategories(IN CategoryName VARCHAR(100))
BEGIN
    SELECT c.CategoryId, c.CategoryName FROM TA_EmployeeCategories c
    WHERE IFNULL(CategoryName, '') = '' OR c.CategoryName = CategoryName
    ORDER BY c.CategoryName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS Proc_TA_SelectEmployeeTypes;
DELIMITER //
CREATE PROCEDURE Proc_TA_SelectEmployeeTypes(IN TypeName VARCHAR(100))
BEGIN
    SELECT t.TypeId, t.TypeName FROM TA_EmployeeTypes t
    WHERE IFNULL(TypeName, '') = '' OR t.TypeName = TypeName
    ORDER BY t.TypeName;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS Proc_TA_SelectDesignations;
DELIMITER //
CREATE PROCEDURE Proc_TA_SelectDesignations()
BEGIN
    SELECT d.TitleId, d.TitleName FROM TA_Designations d ORDER BY d.TitleName;
END //
DELIMITER ;

-- The value of one '@name=value' entry of a schedule's stored filters ('~' back to ','); NULL
-- when the filters have no such entry.
DROP FUNCTION IF EXISTS Fn_TA_Rpt_FilterValue;
DELIMITER //
CREATE FUNCTION Fn_TA_Rpt_FilterValue(pFilters VARCHAR(4000), pName VARCHAR(100)) RETURNS VARCHAR(4000)
DETERMINISTIC
BEGIN
    DECLARE vKey VARCHAR(110) DEFAULT CONCAT(',@', pName, '=');
    IF LOCATE(vKey, CONCAT(',', pFilters)) = 0 THEN
        RETURN NULL;
    END IF;
    RETURN TRIM(REPLACE(SUBSTRING_INDEX(SUBSTRING_INDEX(CONCAT(',', pFilters), vKey, -1), ',', 1), '~', ','));
END //
DELIMITER ;

-- A schedule's employee filters, as the report pages load them.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_GetEmailSchedulerFilterDetails;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_GetEmailSchedulerFilterDetails(IN ScheduleId INT)
BEGIN
    SELECT Fn_TA_Rpt_FilterValue(s.Filters, 'empId') AS empid, Fn_TA_Rpt_FilterValue(s.Filters, 'EmployeeName') AS EmployeeName,
           Fn_TA_Rpt_FilterValue(s.Filters, 'EmployeeCategory') AS EmployeeCategory, Fn_TA_Rpt_FilterValue(s.Filters, 'EmployeeType') AS EmployeeType,
           Fn_TA_Rpt_FilterValue(s.Filters, 'EmpSwipeCard') AS EmpSwipeCard, Fn_TA_Rpt_FilterValue(s.Filters, 'DesignationID') AS DesignationID,
           Fn_TA_Rpt_FilterValue(s.Filters, 'Gender') AS Gender, s.ParentId AS ParentID
    FROM TA_EmailSchedule s WHERE s.ScheduleId = ScheduleId;
END //
DELIMITER ;

-- Detailed attendance: one row per employee and month (yyyy-MM) of the range, from the processed
-- daily attendance, for the employee filters. The 23 columns the report page keeps come first
-- (Employee Id ... Month); the columns it drops (SwipeCardNo, Gender, the special overtime and the
-- level names) follow; then one column per leave type (its code) and Others, the Leave days of no
-- known type.
--   Late Ins / Early Outs: the days in after the shift's start / out before its end.
--   WD OT Hours: the hours worked beyond the shift's length on Present days; WO / H OT Hours: the
--   hours worked on Weekly Off / Holiday days. PayDays: Present + WeeklyOff + Holiday + Leave.
--   TotalDays: the days of the month inside the range. Level1Name ... Level5Name: the employee's
--   level and the levels above it; Level4Details / Level5Details: the header lines of those two.
--   The special overtime is not recorded here: NULL.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_SelectDetailAttend;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_SelectDetailAttend(IN fromDat VARCHAR(20), IN ToDat VARCHAR(20), IN empId VARCHAR(4000),
    IN EmployeeName VARCHAR(200), IN LevelID VARCHAR(4000), IN UserGroupName VARCHAR(100), IN GradeLevel VARCHAR(50),
    IN EmpSwipeCard VARCHAR(50), IN ParentId INT, IN DesignationID INT, IN Gender VARCHAR(10), IN EmployeeCategory INT,
    IN EmployeeType INT, IN EmpAutoId INT)
BEGIN
    DECLARE vLeaveColumns TEXT;
    DROP TEMPORARY TABLE IF EXISTS tmp_RptDetailDays;
    CREATE TEMPORARY TABLE tmp_RptDetailDays AS
        SELECT a.EmpAutoId, DATE_FORMAT(a.AttendanceDate, '%Y-%m') AS AttMonth, a.InTime, a.OutTime, IFNULL(a.WorkHours, 0) AS WorkHours,
               a.Status, IF(a.Status = 'Leave', IFNULL(t.LeaveTypeId, 0), -1) AS LeaveTypeId, s.ShiftName, s.StartTime, s.EndTime,
               MOD(TIME_TO_SEC(TIMEDIFF(s.EndTime, s.StartTime)) + 86400, 86400) / 3600 AS ShiftHours
        FROM TA_DailyAttendance a
        LEFT JOIN TA_Shifts s ON s.ShiftCode = a.ShiftCode
        LEFT JOIN TA_LeaveTypes t ON t.LeaveTypeId = a.LeaveTypeId
        WHERE a.AttendanceDate BETWEEN fromDat AND ToDat
          AND Fn_TA_Rpt_EmployeeMatches(a.EmpAutoId, empId, EmployeeName, LevelID, EmpSwipeCard, EmployeeCategory, EmployeeType, DesignationID, Gender);
    -- The leave type columns: the codes are column names, so they are quoted as identifiers.
    SELECT IFNULL(GROUP_CONCAT(CONCAT('SUM(d.LeaveTypeId = ', t.LeaveTypeId, ') AS `', REPLACE(t.LeaveCode, '`', ''), '`, ')
               ORDER BY t.LeaveTypeId SEPARATOR ''), '')
      INTO vLeaveColumns FROM TA_LeaveTypes t;
    SET @sqlDetailAttend = CONCAT(
        'SELECT e.EmployeeId AS `Employee Id`, e.EmployeeName AS `Employee Name`, MAX(l1.LevelName) AS `Level Name`, MAX(g.TitleName) AS Designation,
                MAX(c.CategoryName) AS Category, MAX(y.TypeName) AS Type, GROUP_CONCAT(DISTINCT d.ShiftName ORDER BY d.ShiftName SEPARATOR '', '') AS `Shift Name`,
                SUM(d.Status = ''Present'') AS Present, SUM(d.Status = ''Absent'') AS Absent, SUM(d.Status = ''Weekly Off'') AS WeeklyOff,
                SUM(d.Status = ''Holiday'') AS Holiday, SUM(d.Status = ''Leave'') AS `Leave`, SUM(d.Status = ''LOP'') AS LOP,
                SUM(IFNULL(TIME(d.InTime) > d.StartTime, 0)) AS `Late Ins`, SUM(IFNULL(d.EndTime > d.StartTime AND TIME(d.OutTime) < d.EndTime, 0)) AS `Early Outs`,
                SUM(d.WorkHours) AS `Total Work Hours`,
                SUM(IF(d.Status = ''Present'', ROUND(GREATEST(d.WorkHours - IFNULL(d.ShiftHours, d.WorkHours), 0), 2), 0)) AS `WD OT Hours`,
                SUM(IF(d.Status = ''Weekly Off'', d.WorkHours, 0)) AS `WO OT Hours`, SUM(IF(d.Status = ''Holiday'', d.WorkHours, 0)) AS `H OT Hours`,
                SUM(IF(d.Status = ''Present'', ROUND(GREATEST(d.WorkHours - IFNULL(d.ShiftHours, d.WorkHours), 0), 2), IF(d.Status IN (''Weekly Off'', ''Holiday''), d.WorkHours, 0))) AS `Total OT Hours`,
                SUM(d.Status IN (''Present'', ''Weekly Off'', ''Holiday'', ''Leave'')) AS PayDays,
                DATEDIFF(LEAST(LAST_DAY(CONCAT(d.AttMonth, ''-01'')), ?), GREATEST(CONCAT(d.AttMonth, ''-01''), ?)) + 1 AS TotalDays,
                d.AttMonth AS Month,
                MAX(e.SwipeCard) AS SwipeCardNo, MAX(e.Gender) AS Gender,
                NULL AS `WD Spec.OT1`, NULL AS `WD Spec.OT2`, NULL AS `WO Spec.OT1`, NULL AS `WO Spec.OT2`, NULL AS `H Spec.OT1`, NULL AS `H Spec.OT2`,
                MAX(l1.LevelName) AS Level1Name, MAX(l2.LevelName) AS Level2Name, MAX(l3.LevelName) AS Level3Name, MAX(l4.LevelName) AS Level4Name,
                MAX(l5.LevelName) AS Level5Name, MAX(l4.Hdr1) AS Level4Details, MAX(l5.Hdr1) AS Level5Details, ',
        vLeaveColumns, 'SUM(d.LeaveTypeId = 0) AS Others
         FROM tmp_RptDetailDays d
         JOIN TA_EmployeeMaster e ON e.EmpAutoId = d.EmpAutoId
         LEFT JOIN TA_Designations g ON g.TitleId = e.DesignationId
         LEFT JOIN TA_EmployeeCategories c ON c.CategoryId = e.EmployeeCategory
         LEFT JOIN TA_EmployeeTypes y ON y.TypeId = e.EmployeeType
         LEFT JOIN TA_OrgLevels l1 ON l1.LevelId = e.LevelId
         LEFT JOIN TA_OrgLevels l2 ON l2.LevelId = l1.ParentId
         LEFT JOIN TA_OrgLevels l3 ON l3.LevelId = l2.ParentId
         LEFT JOIN TA_OrgLevels l4 ON l4.LevelId = l3.ParentId
         LEFT JOIN TA_OrgLevels l5 ON l5.LevelId = l4.ParentId
         GROUP BY e.EmployeeId, e.EmployeeName, d.AttMonth
         ORDER BY e.EmployeeId, d.AttMonth');
    PREPARE stmtDetailAttend FROM @sqlDetailAttend;
    EXECUTE stmtDetailAttend USING ToDat, fromDat;
    DEALLOCATE PREPARE stmtDetailAttend;
    DROP TEMPORARY TABLE tmp_RptDetailDays;
END //
DELIMITER ;
