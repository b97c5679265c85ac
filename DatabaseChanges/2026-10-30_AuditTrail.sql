-- Audit Trail: one row a change of a master table, written by the pages that change them.

CREATE TABLE IF NOT EXISTS TA_AuditTrail (
    AuditTrailId INT AUTO_INCREMENT PRIMARY KEY,
    TableName VARCHAR(100) NOT NULL,
    TableDescription VARCHAR(100) NOT NULL,
    Operation VARCHAR(10) NOT NULL,
    RecordKey VARCHAR(100) NULL,
    FieldName VARCHAR(100) NULL,
    OldValue VARCHAR(500) NULL,
    NewValue VARCHAR(500) NULL,
    ChangedBy VARCHAR(100) NULL,
    ChangedOn DATETIME NOT NULL
);
