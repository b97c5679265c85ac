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
