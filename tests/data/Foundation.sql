-- Test rows: a second user group with a user, two employees mapped to Zoho and their punches.
REPLACE INTO TA_UserGroups (UserGroupId, UserGroupName) VALUES (2, 'Employee');
REPLACE INTO TA_EmployeeMaster (EmpAutoId, EmployeeId, EmployeeName, SwipeCard, CustomizableField1, AddedOn) VALUES
    (101, 'T101', 'Asha Rao', '101', 'ZT101', '2025-12-01'),
    (102, 'T102', 'Ben Das', '102', 'ZT102', '2025-12-01');
REPLACE INTO TA_Users (UserId, LoginName, PasswordSalt, PasswordHash, UserGroupId, EmpAutoId) VALUES
    (2, 'employee', '0a9b8c7d', SHA2(CONCAT('0a9b8c7d', 'Employee@123'), 256), 2, 101);
DELETE FROM TA_ZohoPunches WHERE ZohoEmployeeId IN ('ZT101', 'ZT102', 'ZX999');
INSERT INTO TA_ZohoPunches (ZohoEntryId, ZohoEmployeeId, PunchType, PunchDateTime, ActualLocation, PunchSource, Status) VALUES
    ('E-1',   'ZT101', 'IN',  '2026-01-05 09:00:00', 'Office',     'Biometric', 'Collected'),
    ('=cmd',  'ZT101', 'OUT', '2026-01-05 18:00:00', 'Home',       'Mobile',    'WFO/WFH Rule Bypassed'),
    ('SYN-1', 'ZT102', 'IN',  '2026-01-06 09:30:00', 'Pune, "HQ"', 'Web',       'WFO/WFH Rule Bypassed'),
    ('SYN-2', 'ZX999', 'IN',  '2026-01-06 10:00:00', 'Office',     'Web',       'Collected'),
    ('E-5',   'ZT101', 'IN',  '2026-01-08 09:00:00', 'Office',     'Biometric', 'Collected');
