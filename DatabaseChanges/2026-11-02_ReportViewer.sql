-- Report viewer: the organisation levels with the company header lines, the shifts, the raw
-- punches, the e-mail schedules, the employee columns the report filters use, and the procedures
-- of the reports the viewer shows.
-- The employee filters of every report procedure: empId (Employee IDs, comma separated),
-- EmployeeName (part of the name), LevelID (level ids, comma separated), EmpSwipeCard,
-- EmployeeCategory, EmployeeType, DesignationID, Gender; NULL, '' (and 0 for the ids and the
-- drop-downs) mean no filter. The parameter names are those of a schedule's stored filters.

ALTER TABLE TA_EmployeeMaster
    ADD COLUMN IF NOT EXISTS LevelId INT NULL,
    ADD COLUMN IF NOT EXISTS EmployeeCategory INT NULL,
    ADD COLUMN IF NOT EXISTS EmployeeType INT NULL,
    ADD COLUMN IF NOT EXISTS DesignationId INT NULL,
    ADD COLUMN IF NOT EXISTS Gender VARCHAR(10) NULL;

-- The organisation levels (ParentId 0 = a top level); Hdr1, Hdr2, Address1 and Address2 are the
-- header lines of the reports run for that level.
CREATE TABLE IF NOT EXISTS TA_OrgLevels (
    LevelId   INT NOT NULL PRIMARY KEY,
    ParentId  INT NOT NULL DEFAULT 0,
    LevelName VARCHAR(100) NOT NULL,
    Hdr1      VARCHAR(200) NULL,
    Hdr2      VARCHAR(200) NULL,
    Address1  VARCHAR(200) NULL,
    Address2  VARCHAR(200) NULL
);

CREATE TABLE IF NOT EXISTS TA_Shifts (
    ShiftId   INT NOT NULL PRIMARY KEY,
    ShiftCode VARCHAR(20) NOT NULL UNIQUE,
    ShiftName VARCHAR(100) NOT NULL,
    StartTime TIME NULL,
    EndTime   TIME NULL
);

-- The punches read from the attendance devices.
CREATE TABLE IF NOT EXISTS TA_RawPunches (
    RawPunchId    BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    EmpAutoId     INT NOT NULL,
    PunchDateTime DATETIME NOT NULL,
    DeviceId      VARCHAR(50) NULL,
    KEY IX_RawPunches_Date (PunchDateTime)
);

-- The e-mail schedules of the reports: Filters is the '@name=value,' list the report's page
-- saves (values with ',' carry '~'; Duration_From / Duration_To stand for the first of the
-- current month and today).
CREATE TABLE IF NOT EXISTS TA_EmailSchedule (
    ScheduleId INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ReportName VARCHAR(100) NOT NULL,
    ReportType VARCHAR(50) NULL,
    Filters    VARCHAR(4000) NOT NULL,
    ParentId   INT NOT NULL DEFAULT 0
);

-- 1 when the employee passes the employee filters.
DROP FUNCTION IF EXISTS Fn_TA_Rpt_EmployeeMatches;
DELIMITER //
CREATE FUNCTION Fn_TA_Rpt_EmployeeMatches(pEmpAutoId INT, pEmpId VARCHAR(4000), pName VARCHAR(200), pLevels VARCHAR(4000),
    pSwipeCard VARCHAR(50), pCategory INT, pType INT, pDesignation INT, pGender VARCHAR(10)) RETURNS TINYINT
READS SQL DATA
BEGIN
    RETURN EXISTS (SELECT 1 FROM TA_EmployeeMaster e
        WHERE e.EmpAutoId = pEmpAutoId
          AND (IFNULL(TRIM(pEmpId), '') IN ('', '0') OR FIND_IN_SET(e.EmployeeId, REPLACE(pEmpId, ' ', '')) > 0)
          AND (IFNULL(TRIM(pName), '') = '' OR e.EmployeeName LIKE CONCAT('%', TRIM(pName), '%'))
          AND (IFNULL(TRIM(pLevels), '') = '' OR FIND_IN_SET(e.LevelId, REPLACE(pLevels, ' ', '')) > 0)
          AND (IFNULL(TRIM(pSwipeCard), '') = '' OR e.SwipeCard = TRIM(pSwipeCard))
          AND (IFNULL(pCategory, 0) = 0 OR e.EmployeeCategory = pCategory)
          AND (IFNULL(pType, 0) = 0 OR e.EmployeeType = pType)
          AND (IFNULL(pDesignation, 0) = 0 OR e.DesignationId = pDesignation)
          AND (IFNULL(TRIM(pGender), '') IN ('', '0') OR e.Gender = TRIM(pGender)));
END //
DELIMITER ;

-- The level ids under ParentLevelId (itself included; 0 = every top level) that LevelRights (level
-- ids, comma separated; blank = all) allow. Level 0 with blank rights is the whole organisation:
-- no rows, so the reports get no level filter.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_GetNodes;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_GetNodes(IN ParentLevelId INT, IN LevelRights VARCHAR(4000))
BEGIN
    WITH RECURSIVE Nodes AS (
        SELECT l.LevelId FROM TA_OrgLevels l
        WHERE l.LevelId = ParentLevelId OR (IFNULL(ParentLevelId, 0) = 0 AND l.ParentId = 0)
        UNION ALL
        SELECT c.LevelId FROM TA_OrgLevels c JOIN Nodes n ON c.ParentId = n.LevelId
    )
    SELECT DISTINCT n.LevelId FROM Nodes n
    WHERE NOT (IFNULL(ParentLevelId, 0) = 0 AND IFNULL(TRIM(LevelRights), '') = '')
      AND (IFNULL(TRIM(LevelRights), '') = '' OR FIND_IN_SET(n.LevelId, REPLACE(LevelRights, ' ', '')) > 0)
    ORDER BY n.LevelId;
END //
DELIMITER ;

-- The header lines of the level.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_GetHeader;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_GetHeader(IN ParentLevelId INT)
BEGIN
    SELECT l.Hdr1, l.Hdr2, l.Address1, l.Address2 FROM TA_OrgLevels l WHERE l.LevelId = ParentLevelId;
END //
DELIMITER ;

-- The two dates (yyyy-MM-dd) as dd/MM/yyyy; no row when the from date is not a date.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_GetDateMonth;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_GetDateMonth(IN fromDat VARCHAR(20), IN ToDat VARCHAR(20))
BEGIN
    SELECT DATE_FORMAT(STR_TO_DATE(fromDat, '%Y-%m-%d'), '%d/%m/%Y') AS FromDate,
           IFNULL(DATE_FORMAT(STR_TO_DATE(ToDat, '%Y-%m-%d'), '%d/%m/%Y'), '') AS ToDate
    FROM DUAL WHERE STR_TO_DATE(fromDat, '%Y-%m-%d') IS NOT NULL;
END //
DELIMITER ;

-- Weekly work hours: the processed attendance of the range per employee-day, then the totals
-- per employee and week (weeks from Monday). Shift: a shift id, 0 or NULL = all.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_WeeklyWorkHours;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_WeeklyWorkHours(IN fromDat VARCHAR(20), IN ToDat VARCHAR(20), IN empId VARCHAR(4000),
    IN EmployeeName VARCHAR(200), IN LevelID VARCHAR(4000), IN EmpSwipeCard VARCHAR(50), IN EmployeeCategory INT,
    IN EmployeeType INT, IN DesignationID INT, IN Gender VARCHAR(10), IN Shift INT)
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmp_RptWeekly;
    CREATE TEMPORARY TABLE tmp_RptWeekly AS
        SELECT e.EmployeeId, e.EmployeeName, a.AttendanceDate, a.ShiftCode, a.InTime, a.OutTime, a.WorkHours, a.Status
        FROM TA_DailyAttendance a JOIN TA_EmployeeMaster e ON e.EmpAutoId = a.EmpAutoId
        WHERE a.AttendanceDate BETWEEN fromDat AND ToDat
          AND Fn_TA_Rpt_EmployeeMatches(a.EmpAutoId, empId, EmployeeName, LevelID, EmpSwipeCard, EmployeeCategory, EmployeeType, DesignationID, Gender)
          AND (IFNULL(Shift, 0) = 0 OR a.ShiftCode = (SELECT s.ShiftCode FROM TA_Shifts s WHERE s.ShiftId = Shift));
    SELECT * FROM tmp_RptWeekly ORDER BY EmployeeId, AttendanceDate;
    SELECT t.EmployeeId, t.EmployeeName, DATE_SUB(t.AttendanceDate, INTERVAL WEEKDAY(t.AttendanceDate) DAY) AS WeekStart,
           COUNT(*) AS Days, SUM(IFNULL(t.WorkHours, 0)) AS TotalWorkHours
    FROM tmp_RptWeekly t
    GROUP BY t.EmployeeId, t.EmployeeName, WeekStart
    ORDER BY t.EmployeeId, WeekStart;
    DROP TEMPORARY TABLE tmp_RptWeekly;
END //
DELIMITER ;

-- Time sheet: the processed attendance of the range per employee-day, of the status given (all
-- when blank).
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_TimeSheet;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_TimeSheet(IN fromDat VARCHAR(20), IN ToDat VARCHAR(20), IN empId VARCHAR(4000),
    IN EmployeeName VARCHAR(200), IN LevelID VARCHAR(4000), IN EmpSwipeCard VARCHAR(50), IN EmployeeCategory INT,
    IN EmployeeType INT, IN DesignationID INT, IN Gender VARCHAR(10), IN Status VARCHAR(30))
BEGIN
    SELECT e.EmployeeId, e.EmployeeName, a.AttendanceDate, a.ShiftCode, a.InTime, a.OutTime, a.WorkHours, a.Status
    FROM TA_DailyAttendance a JOIN TA_EmployeeMaster e ON e.EmpAutoId = a.EmpAutoId
    WHERE a.AttendanceDate BETWEEN fromDat AND ToDat
      AND Fn_TA_Rpt_EmployeeMatches(a.EmpAutoId, empId, EmployeeName, LevelID, EmpSwipeCard, EmployeeCategory, EmployeeType, DesignationID, Gender)
      AND (IFNULL(TRIM(Status), '') = '' OR a.Status = TRIM(Status))
    ORDER BY e.EmployeeId, a.AttendanceDate;
END //
DELIMITER ;

-- Raw data: the device punches of the range, of the device given (all when blank).
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_RawData;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_RawData(IN fromDat VARCHAR(20), IN ToDat VARCHAR(20), IN empId VARCHAR(4000),
    IN EmployeeName VARCHAR(200), IN LevelID VARCHAR(4000), IN EmpSwipeCard VARCHAR(50), IN EmployeeCategory INT,
    IN EmployeeType INT, IN DesignationID INT, IN Gender VARCHAR(10), IN DeviceId VARCHAR(50))
BEGIN
    SELECT e.EmployeeId, e.EmployeeName, DATE(r.PunchDateTime) AS PunchDate, TIME(r.PunchDateTime) AS PunchTime, r.DeviceId
    FROM TA_RawPunches r JOIN TA_EmployeeMaster e ON e.EmpAutoId = r.EmpAutoId
    WHERE DATE(r.PunchDateTime) BETWEEN fromDat AND ToDat
      AND Fn_TA_Rpt_EmployeeMatches(r.EmpAutoId, empId, EmployeeName, LevelID, EmpSwipeCard, EmployeeCategory, EmployeeType, DesignationID, Gender)
      AND (IFNULL(TRIM(DeviceId), '') IN ('', '0') OR r.DeviceId = TRIM(DeviceId))
    ORDER BY e.EmployeeId, r.PunchDateTime;
END //
DELIMITER ;

-- Daily summary: the day's employees per shift and status, then (Type 1 or NULL) the day's totals
-- per shift.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_DailySummary;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_DailySummary(IN fromDat VARCHAR(20), IN Shift INT, IN Type INT, IN empId VARCHAR(4000),
    IN EmployeeName VARCHAR(200), IN LevelID VARCHAR(4000), IN EmpSwipeCard VARCHAR(50), IN EmployeeCategory INT,
    IN EmployeeType INT, IN DesignationID INT, IN Gender VARCHAR(10))
BEGIN
    DROP TEMPORARY TABLE IF EXISTS tmp_RptDay;
    CREATE TEMPORARY TABLE tmp_RptDay AS
        SELECT IFNULL(a.ShiftCode, '') AS ShiftCode, a.Status, a.WorkHours
        FROM TA_DailyAttendance a
        WHERE a.AttendanceDate = fromDat
          AND Fn_TA_Rpt_EmployeeMatches(a.EmpAutoId, empId, EmployeeName, LevelID, EmpSwipeCard, EmployeeCategory, EmployeeType, DesignationID, Gender)
          AND (IFNULL(Shift, 0) = 0 OR a.ShiftCode = (SELECT s.ShiftCode FROM TA_Shifts s WHERE s.ShiftId = Shift));
    SELECT t.ShiftCode, t.Status, COUNT(*) AS Employees FROM tmp_RptDay t GROUP BY t.ShiftCode, t.Status ORDER BY t.ShiftCode, t.Status;
    IF IFNULL(Type, 1) = 1 THEN
        SELECT t.ShiftCode, COUNT(*) AS Employees, SUM(IFNULL(t.WorkHours, 0)) AS WorkHours
        FROM tmp_RptDay t GROUP BY t.ShiftCode ORDER BY t.ShiftCode;
    END IF;
    DROP TEMPORARY TABLE tmp_RptDay;
END //
DELIMITER ;

-- Daily details: the day's processed attendance per employee.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_DailyDetails;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_DailyDetails(IN fromDat VARCHAR(20), IN Shift INT)
BEGIN
    SELECT e.EmployeeId, e.EmployeeName, a.ShiftCode, a.InTime, a.OutTime, a.WorkHours, a.Status
    FROM TA_DailyAttendance a JOIN TA_EmployeeMaster e ON e.EmpAutoId = a.EmpAutoId
    WHERE a.AttendanceDate = fromDat
      AND (IFNULL(Shift, 0) = 0 OR a.ShiftCode = (SELECT s.ShiftCode FROM TA_Shifts s WHERE s.ShiftId = Shift))
    ORDER BY a.ShiftCode, e.EmployeeId;
END //
DELIMITER ;

-- Audit trail report: the changes of the range, of the table description and operation given
-- (all when blank).
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_AuditTrail;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_AuditTrail(IN fromDat VARCHAR(20), IN ToDat VARCHAR(20), IN TableDescription VARCHAR(100), IN Operation VARCHAR(10))
BEGIN
    SELECT t.TableDescription, t.Operation, t.RecordKey, t.FieldName, t.OldValue, t.NewValue, t.ChangedBy, t.ChangedOn
    FROM TA_AuditTrail t
    WHERE DATE(t.ChangedOn) BETWEEN fromDat AND ToDat
      AND (IFNULL(TRIM(TableDescription), '') = '' OR t.TableDescription = TRIM(TableDescription))
      AND (IFNULL(TRIM(Operation), '') = '' OR t.Operation = TRIM(Operation))
    ORDER BY t.ChangedOn, t.AuditTrailId;
END //
DELIMITER ;

-- A schedule's stored filters.
DROP PROCEDURE IF EXISTS Proc_TA_Rpt_SelectEmailSchedule;
DELIMITER //
CREATE PROCEDURE Proc_TA_Rpt_SelectEmailSchedule(IN ScheduleId INT)
BEGIN
    SELECT s.ReportName, s.ReportType, s.Filters, s.ParentId FROM TA_EmailSchedule s WHERE s.ScheduleId = ScheduleId;
END //
DELIMITER ;
