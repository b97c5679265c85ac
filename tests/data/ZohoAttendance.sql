-- Test rows of the Zoho daily view and consolidated report: two Zoho employees, 2 to 6 February 2026.
REPLACE INTO TA_EmployeeMaster (EmpAutoId, EmployeeId, EmployeeName, SwipeCard, CustomizableField1, AddedOn) VALUES
    (301, 'T301', 'Tara Iyer', '301', 'ZT301', '2026-01-15'),
    (302, 'T302', 'Uday Sen', '302', 'ZT302', '2026-01-20');
REPLACE INTO TA_DailyAttendance (EmpAutoId, AttendanceDate, ShiftCode, InTime, OutTime, WorkHours, Status) VALUES
    (301, '2026-02-02', 'GEN', '2026-02-02 09:00:00', '2026-02-02 18:00:00', 9.00, 'Present'),
    (301, '2026-02-03', 'GEN', '2026-02-03 09:40:00', NULL, 0.00, 'Absent'),
    (301, '2026-02-06', 'GEN', NULL, NULL, 0.00, 'Weekly Off'),
    (302, '2026-02-02', 'GEN', '2026-02-02 09:15:00', '2026-02-02 18:15:00', 9.00, 'Present'),
    (302, '2026-02-03', 'GEN', '2026-02-03 09:00:00', '2026-02-03 13:00:00', 4.00, 'Present'),
    (302, '2026-02-04', 'GEN', NULL, NULL, 0.00, 'Absent'),
    (302, '2026-02-05', 'GEN', NULL, NULL, 0.00, 'Holiday');
DELETE FROM TA_ZohoPunches WHERE ZohoEmployeeId IN ('ZT301', 'ZT302');
INSERT INTO TA_ZohoPunches (ZohoEntryId, ZohoEmployeeId, PunchType, PunchDateTime, ActualLocation, PunchSource, Status, Regularized) VALUES
    ('T3-1', 'ZT301', 'IN',  '2026-02-02 09:00:00', 'Office', 'Biometric', 'Collected', 0),
    ('T3-2', 'ZT301', 'IN',  '2026-02-03 09:40:00', 'Office', 'Mobile',    'WFO/WFH Rule Bypassed', 0),
    ('T3-3', 'ZT302', 'IN',  '2026-02-02 09:15:00', 'Home',   'Web',       'WFO/WFH Rule Bypassed', 1),
    ('T3-4', 'ZT302', 'OUT', '2026-02-02 18:15:00', 'Office', 'Biometric', 'Collected', 0);
DELETE FROM TA_ZohoWfhRequests WHERE ZohoEmployeeId IN ('ZT301', 'ZT302');
INSERT INTO TA_ZohoWfhRequests (ZohoEmployeeId, FromDate, ToDate, Status, Reason) VALUES
    ('ZT301', '2026-02-03', '2026-02-04', 'Approved', 'Plumber visit'),
    ('ZT302', '2026-02-04', '2026-02-04', 'Rejected', 'Travel');
DELETE FROM TA_ZohoLeaves WHERE ZohoEmployeeId IN ('ZT301', 'ZT302');
INSERT INTO TA_ZohoLeaves (ZohoEmployeeId, LeaveType, FromDate, ToDate, Days, Status) VALUES
    ('ZT301', 'Casual Leave', '2026-02-05', '2026-02-05', 1.00, 'Approved'),
    ('ZT302', 'Sick Leave',   '2026-02-03', '2026-02-03', 0.50, 'Approved'),
    ('ZT302', 'Casual Leave', '2026-02-06', '2026-02-06', 1.00, 'Pending');
