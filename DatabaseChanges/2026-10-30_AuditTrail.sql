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

-- Audit Trail page: the distinct table descriptions of the audit trail, for its table list.
DROP PROCEDURE IF EXISTS Proc_TA_SelectAllAuditTableNames;
DELIMITER //
CREATE PROCEDURE Proc_TA_SelectAllAuditTableNames()
BEGIN
    SELECT DISTINCT TableDescription
    FROM TA_AuditTrail
    ORDER BY TableDescription;
END //
DELIMITER ;
