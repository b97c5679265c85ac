-- Zoho Work Mode Bypass report: one row a punch collected from Zoho in the date range, for the
-- employee whose Employee ID or Zoho ID is given (all employees when blank). Status is the one
-- the collector recorded, or 'Employee not mapped' when no employee has the punch's Zoho ID.
DROP PROCEDURE IF EXISTS Proc_TA_RptZohoWorkModeBypass;
DELIMITER //
CREATE PROCEDURE Proc_TA_RptZohoWorkModeBypass(IN FromDate DATE, IN ToDate DATE, IN EmployeeId VARCHAR(100))
BEGIN
    SELECT e.EmployeeId AS EmployeeCode, e.EmployeeName AS Employee, p.ZohoEmployeeId,
           p.PunchType, p.PunchDateTime AS `DateTime`, p.ActualLocation, p.PunchSource,
           IF(e.EmpAutoId IS NULL, 'Employee not mapped', p.Status) AS Status, p.ZohoEntryId
    FROM TA_ZohoPunches p
    LEFT JOIN TA_EmployeeMaster e ON e.CustomizableField1 = p.ZohoEmployeeId
    WHERE p.PunchDateTime >= FromDate AND p.PunchDateTime < DATE_ADD(ToDate, INTERVAL 1 DAY)
      AND (IFNULL(EmployeeId, '') = '' OR e.EmployeeId = EmployeeId OR p.ZohoEmployeeId = EmployeeId)
    ORDER BY p.PunchDateTime, p.ZohoEmployeeId;
END //
DELIMITER ;
