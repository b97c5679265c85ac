-- Zoho Consolidated Attendance: the processed daily attendance and the Zoho WFH requests and
-- leave records beside it. The attendance processing and the Zoho collector fill these tables.

-- The processed daily attendance: one row an employee-day.
CREATE TABLE IF NOT EXISTS TA_DailyAttendance (
    EmpAutoId INT NOT NULL,
    AttendanceDate DATE NOT NULL,
    ShiftCode VARCHAR(20) NULL,
    InTime DATETIME NULL,
    OutTime DATETIME NULL,
    WorkHours DECIMAL(6,2) NULL,
    Status VARCHAR(30) NOT NULL,
    PRIMARY KEY (EmpAutoId, AttendanceDate)
);

-- The WFH requests the Zoho collector reads: one row a request, with its approval status.
CREATE TABLE IF NOT EXISTS TA_ZohoWfhRequests (
    ZohoWfhRequestId BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ZohoEmployeeId   VARCHAR(100) NOT NULL,
    FromDate         DATE NOT NULL,
    ToDate           DATE NOT NULL,
    Status           VARCHAR(50) NOT NULL,
    Reason           VARCHAR(500) NULL,
    KEY IX_ZohoWfhRequests_Employee (ZohoEmployeeId, FromDate)
);

-- The leave records the Zoho collector reads: one row a leave, Days = 0.5 for a half day.
CREATE TABLE IF NOT EXISTS TA_ZohoLeaves (
    ZohoLeaveId    BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    ZohoEmployeeId VARCHAR(100) NOT NULL,
    LeaveType      VARCHAR(100) NOT NULL,
    FromDate       DATE NOT NULL,
    ToDate         DATE NOT NULL,
    Days           DECIMAL(6,2) NOT NULL,
    Status         VARCHAR(50) NOT NULL,
    KEY IX_ZohoLeaves_Employee (ZohoEmployeeId, FromDate)
);

-- Zoho Consolidated Attendance report: one row an employee-day of the Zoho employees, for the
-- employee whose Employee ID or Zoho ID is given (all when blank). The rules (status, bypass
-- remark, WFH request, Zoho leave) are those of the daily procedure of
-- 2026-10-28_ZohoDetailedAttendanceDaily.sql, which this one calls.
DROP PROCEDURE IF EXISTS Proc_TA_RptZohoConsolidatedAttendance;
DELIMITER //
CREATE PROCEDURE Proc_TA_RptZohoConsolidatedAttendance(IN FromDate DATE, IN ToDate DATE, IN EmployeeCode VARCHAR(100))
BEGIN
    CALL Proc_TA_RptZohoDetailedAttendanceDaily(FromDate, ToDate, EmployeeCode, NULL);
END //
DELIMITER ;
