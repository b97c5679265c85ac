-- Test rows of the Audit Trail page: changes of three master tables, one of them twice, so the
-- page's table list shows each description once.
DELETE FROM TA_AuditTrail WHERE TableDescription IN ('Shift Master', 'Holiday & Leave Master', 'Employee Master');
INSERT INTO TA_AuditTrail (TableName, TableDescription, Operation, RecordKey, FieldName, OldValue, NewValue, ChangedBy, ChangedOn) VALUES
    ('TA_ShiftMaster',    'Shift Master',           'Insert', 'S1',   'ShiftName', NULL,      'General', 'admin', '2026-01-05 10:00:00'),
    ('TA_ShiftMaster',    'Shift Master',           'Update', 'S1',   'InTime',    '09:00',   '09:30',   'admin', '2026-01-06 10:00:00'),
    ('TA_HolidayMaster',  'Holiday & Leave Master', 'Delete', 'H7',   'Holiday',   'Pongal',  NULL,      'admin', '2026-01-07 10:00:00'),
    ('TA_EmployeeMaster', 'Employee Master',        'Update', 'T101', 'Grade',     'G1',      'G2',      'admin', '2026-01-08 10:00:00');
