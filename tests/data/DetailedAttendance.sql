-- Detailed Attendance: the filter masters, two shifts, a leave type, three employees (two in Zoho) with their
-- processed attendance of April and May 2026, Zoho WFH, bypass and leave beside it, a group of
-- individual users with a user, and an e-mail schedule.
REPLACE INTO TA_EmployeeCategories (CategoryId, CategoryName) VALUES (600, 'T6 Staff');
REPLACE INTO TA_EmployeeTypes (TypeId, TypeName) VALUES (600, 'T6 Permanent');
REPLACE INTO TA_Designations (TitleId, TitleName) VALUES (600, 'T6 Engineer');
REPLACE INTO TA_Shifts (ShiftId, ShiftCode, ShiftName, StartTime, EndTime) VALUES
    (600, 'T6A', 'T6 Day', '06:00', '14:00'), (601, 'T6B', 'T6 Night', '14:00', '22:00');
REPLACE INTO TA_LeaveTypes (LeaveTypeId, LeaveCode, LeaveName) VALUES (600, 'T6CL', 'T6 Casual Leave');
REPLACE INTO TA_EmployeeMaster (EmpAutoId, EmployeeId, EmployeeName, SwipeCard, CustomizableField1, EmployeeCategory, EmployeeType, DesignationId, Gender, AddedOn) VALUES
    (600, 'T600', 'Nina Kulkarni', 'S600', 'ZT600', 600, 600, 600, 'F', '2026-01-01'),
    (601, 'T601', 'Omkar Joshi', 'S601', 'ZT601', 600, 600, 600, 'M', '2026-01-01'),
    (602, 'T602', 'Priya Nair', 'S602', NULL, 0, 0, 0, 'F', '2026-01-01');
DELETE FROM TA_DailyAttendance WHERE EmpAutoId BETWEEN 600 AND 649;
INSERT INTO TA_DailyAttendance (EmpAutoId, AttendanceDate, ShiftCode, InTime, OutTime, WorkHours, Status, LeaveTypeId) VALUES
    (600, '2026-04-01', 'T6A', '2026-04-01 06:00:00', '2026-04-01 15:00:00', 9.00, 'Present', NULL),
    (600, '2026-04-02', 'T6A', '2026-04-02 06:00:00', '2026-04-02 14:00:00', 8.00, 'Present', NULL),
    (600, '2026-04-03', 'T6A', NULL, NULL, 0.00, 'Leave', 600),
    (600, '2026-04-04', 'T6A', NULL, NULL, 0.00, 'Weekly Off', NULL),
    (600, '2026-05-04', 'T6B', '2026-05-04 14:00:00', '2026-05-04 22:00:00', 8.00, 'Present', NULL),
    (601, '2026-04-01', 'T6A', '2026-04-01 06:30:00', '2026-04-01 14:00:00', 7.50, 'Present', NULL),
    (601, '2026-04-02', 'T6A', NULL, NULL, 0.00, 'Absent', NULL),
    (602, '2026-04-01', 'T6A', '2026-04-01 06:00:00', '2026-04-01 14:00:00', 8.00, 'Present', NULL);
DELETE FROM TA_ZohoPunches WHERE ZohoEmployeeId IN ('ZT600', 'ZT601');
INSERT INTO TA_ZohoPunches (ZohoEntryId, ZohoEmployeeId, PunchType, PunchDateTime, ActualLocation, PunchSource, Status) VALUES
    ('T6-1', 'ZT600', 'IN', '2026-04-01 06:00:00', 'Office', 'Biometric', 'WFO/WFH Rule Bypassed'),
    ('T6-2', 'ZT601', 'IN', '2026-04-01 06:30:00', 'Office', 'Biometric', 'Collected');
DELETE FROM TA_ZohoWfhRequests WHERE ZohoEmployeeId IN ('ZT600', 'ZT601');
INSERT INTO TA_ZohoWfhRequests (ZohoEmployeeId, FromDate, ToDate, Status, Reason) VALUES
    ('ZT600', '2026-04-01', '2026-04-02', 'Approved', 'T6 home');
DELETE FROM TA_ZohoLeaves WHERE ZohoEmployeeId IN ('ZT600', 'ZT601');
INSERT INTO TA_ZohoLeaves (ZohoEmployeeId, LeaveType, FromDate, ToDate, Days, Status) VALUES
    ('ZT601', 'Sick Leave', '2026-04-02', '2026-04-02', 1.00, 'Approved');
REPLACE INTO TA_UserGroups (UserGroupId, UserGroupName, IndividualUser) VALUES (600, 'T6 Individual', 1);
REPLACE INTO TA_PageRights (PageId, UserGroupId, viewPrv, addPrv, modifyPrv) VALUES (30, 600, 1, 0, 0);
REPLACE INTO TA_Users (UserId, LoginName, PasswordSalt, PasswordHash, UserGroupId, EmpAutoId) VALUES
    (600, 'individual', '6a6b6c6d', SHA2(CONCAT('6a6b6c6d', 'Individual@123'), 256), 600, 601);
REPLACE INTO TA_EmailSchedule (ScheduleId, ReportName, ReportType, Filters, ParentId) VALUES
    (600, 'DetailedAttendance', '', '@fromDat= Duration_From ,@ToDat= Duration_To ,@empId=T600~T601,@EmployeeName=,@LevelID=,@UserGroupName=SuperAdmin,@GradeLevel=,@EmpSwipeCard=S600,@EmployeeCategory=600,@EmployeeType=600,@ParentId=0,@DesignationID=600,@EmpAutoId=0,@Gender=F', 0);
