-- Report viewer: a company level with a plant and an office, two shifts, three employees with
-- their processed attendance and device punches of March 2026, audit trail rows and a schedule.
REPLACE INTO TA_OrgLevels (LevelId, ParentId, LevelName, Hdr1, Hdr2, Address1, Address2) VALUES
    (550, 0, 'T5 Company', 'T5 Industries Ltd', 'Works', '1 Mill Road', 'Pune'),
    (551, 550, 'T5 Plant', 'T5 Plant', '', '', ''),
    (552, 550, 'T5 Office', 'T5 Office', '', '', '');
REPLACE INTO TA_Shifts (ShiftId, ShiftCode, ShiftName, StartTime, EndTime) VALUES
    (550, 'T5A', 'T5 Morning', '06:00', '14:00'), (551, 'T5B', 'T5 Evening', '14:00', '22:00');
REPLACE INTO TA_EmployeeMaster (EmpAutoId, EmployeeId, EmployeeName, SwipeCard, LevelId, EmployeeCategory, EmployeeType, DesignationId, Gender, AddedOn) VALUES
    (550, 'T550', 'Kiran Patil', 'S550', 551, 1, 1, 1, 'M', '2026-01-01'),
    (551, 'T551', 'Lata Shah', 'S551', 551, 1, 2, 2, 'F', '2026-01-01'),
    (552, 'T552', 'Mohan Roy', 'S552', 552, 2, 1, 1, 'M', '2026-01-01');
DELETE FROM TA_DailyAttendance WHERE EmpAutoId BETWEEN 550 AND 599;
INSERT INTO TA_DailyAttendance (EmpAutoId, AttendanceDate, ShiftCode, InTime, OutTime, WorkHours, Status) VALUES
    (550, '2026-03-02', 'T5A', '2026-03-02 06:00:00', '2026-03-02 14:30:00', 8.50, 'Present'),
    (550, '2026-03-03', 'T5A', '2026-03-03 06:00:00', '2026-03-03 14:00:00', 8.00, 'Present'),
    (550, '2026-03-09', 'T5A', '2026-03-09 06:00:00', '2026-03-09 15:00:00', 9.00, 'Present'),
    (551, '2026-03-02', 'T5B', '2026-03-02 14:00:00', '2026-03-02 21:30:00', 7.50, 'Present'),
    (551, '2026-03-03', 'T5B', NULL, NULL, 0.00, 'Absent'),
    (552, '2026-03-02', 'T5A', NULL, NULL, 0.00, 'Leave');
DELETE FROM TA_RawPunches WHERE EmpAutoId BETWEEN 550 AND 599;
INSERT INTO TA_RawPunches (EmpAutoId, PunchDateTime, DeviceId) VALUES
    (550, '2026-03-02 06:01:00', 'T5DEV1'), (550, '2026-03-02 14:29:00', 'T5DEV1'),
    (551, '2026-03-02 13:58:00', 'T5DEV2'), (552, '2026-03-12 09:00:00', 'T5DEV1');
DELETE FROM TA_AuditTrail WHERE TableDescription IN ('T5 Device Master', 'T5 Shift Master');
INSERT INTO TA_AuditTrail (TableName, TableDescription, Operation, RecordKey, FieldName, OldValue, NewValue, ChangedBy, ChangedOn) VALUES
    ('TA_Devices', 'T5 Device Master', 'Insert', 'T5DEV1', 'DeviceName', NULL, 'Gate 1', 'admin', '2026-03-04 10:00:00'),
    ('TA_Devices', 'T5 Device Master', 'Update', 'T5DEV1', 'DeviceName', 'Gate 1', 'Main Gate', 'admin', '2026-03-05 11:00:00'),
    ('TA_Devices', 'T5 Device Master', 'Update', 'T5DEV2', 'DeviceName', 'Gate 2', 'Back Gate', 'admin', '2026-03-20 11:00:00'),
    ('TA_Shifts', 'T5 Shift Master', 'Delete', 'T5C', 'ShiftCode', 'T5C', NULL, 'admin', '2026-03-05 12:00:00');
-- A weekly work hours schedule for two employees ('~' for ',' as the report page saves them).
REPLACE INTO TA_EmailSchedule (ScheduleId, ReportName, ReportType, Filters, ParentId) VALUES
    (550, 'WeeklyWorkHours', '1', '@fromDat=2026-03-01,@ToDat=2026-03-31,@empId=T550~T552,@EmployeeName=,@LevelID=,@UserGroupName=SuperAdmin,@GradeLevel=,@EmpSwipeCard=,@EmployeeCategory=0,@EmployeeType=0,@ParentId=0,@DesignationID=0,@EmpAutoId=0,@Gender=0', 0);
