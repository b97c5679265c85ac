-- Zoho Detailed Attendance, daily view: one row a Zoho employee (an employee with a Zoho ID) a day
-- of the range, for the employee whose Employee ID or Zoho ID is given and the expected work mode
-- given (WFO or WFH; all when blank or NULL).
--   ExpectedMode: WFH when an approved WFH request covers the day, else WFO.
--   Status: an approved Zoho leave covering the day gives Leave (Half Day for a leave of less
--   than a day); else an approved WFH request gives WFH, or 'WFH - no punch' when the day has no
--   Zoho punch; else the processed attendance status of the day; else Not Processed.
--   BypassedPunches: the day's Zoho punches with the status 'WFO/WFH Rule Bypassed'; Remark is
--   that status when there is one, else the WFH request's reason.
--   WfhRequestStatus: the status of the request covering the day (an approved one first);
--   ZohoLeave: the type of the approved leave covering the day; Regularized: Yes when a punch of
--   the day was regularised.

-- The collector marks a punch it read from a Zoho regularisation.
ALTER TABLE TA_ZohoPunches ADD COLUMN IF NOT EXISTS Regularized TINYINT NOT NULL DEFAULT 0;

DROP PROCEDURE IF EXISTS Proc_TA_RptZohoDetailedAttendanceDaily;
DELIMITER //
CREATE PROCEDURE Proc_TA_RptZohoDetailedAttendanceDaily(IN FromDate DATE, IN ToDate DATE, IN EmployeeCode VARCHAR(100), IN WorkMode VARCHAR(10))
BEGIN
    WITH RECURSIVE Days AS (
        SELECT FromDate AS AttendanceDate
        UNION ALL
        SELECT AttendanceDate + INTERVAL 1 DAY FROM Days WHERE AttendanceDate < ToDate
    ),
    EmployeeDays AS (
        SELECT e.EmpAutoId, e.EmployeeId, e.EmployeeName, e.CustomizableField1 AS ZohoEmployeeId, e.AddedOn, d.AttendanceDate,
               (SELECT COUNT(*) FROM TA_ZohoPunches p WHERE p.ZohoEmployeeId = e.CustomizableField1
                  AND p.PunchDateTime >= d.AttendanceDate AND p.PunchDateTime < d.AttendanceDate + INTERVAL 1 DAY) AS Punches,
               (SELECT COUNT(*) FROM TA_ZohoPunches p WHERE p.ZohoEmployeeId = e.CustomizableField1
                  AND p.PunchDateTime >= d.AttendanceDate AND p.PunchDateTime < d.AttendanceDate + INTERVAL 1 DAY
                  AND p.Status = 'WFO/WFH Rule Bypassed') AS BypassedPunches,
               (SELECT COUNT(*) FROM TA_ZohoPunches p WHERE p.ZohoEmployeeId = e.CustomizableField1
                  AND p.PunchDateTime >= d.AttendanceDate AND p.PunchDateTime < d.AttendanceDate + INTERVAL 1 DAY
                  AND p.Regularized = 1) AS RegularizedPunches,
               (SELECT w.ZohoWfhRequestId FROM TA_ZohoWfhRequests w WHERE w.ZohoEmployeeId = e.CustomizableField1
                  AND d.AttendanceDate BETWEEN w.FromDate AND w.ToDate
                  ORDER BY w.Status = 'Approved' DESC, w.ZohoWfhRequestId DESC LIMIT 1) AS WfhRequestId,
               (SELECT l.ZohoLeaveId FROM TA_ZohoLeaves l WHERE l.ZohoEmployeeId = e.CustomizableField1
                  AND d.AttendanceDate BETWEEN l.FromDate AND l.ToDate AND l.Status = 'Approved'
                  ORDER BY l.ZohoLeaveId DESC LIMIT 1) AS LeaveId
        FROM TA_EmployeeMaster e
        CROSS JOIN Days d
        WHERE IFNULL(e.CustomizableField1, '') <> ''
          AND (IFNULL(EmployeeCode, '') = '' OR e.EmployeeId = EmployeeCode OR e.CustomizableField1 = EmployeeCode)
    )
    SELECT x.EmployeeId AS EmployeeCode, x.EmployeeName AS Employee, x.ZohoEmployeeId, x.AddedOn, x.AttendanceDate,
           IF(w.Status = 'Approved', 'WFH', 'WFO') AS ExpectedMode,
           a.InTime, a.OutTime, a.WorkHours,
           CASE WHEN l.ZohoLeaveId IS NOT NULL THEN IF(l.Days < 1, 'Half Day', 'Leave')
                WHEN w.Status = 'Approved' THEN IF(x.Punches = 0, 'WFH - no punch', 'WFH')
                ELSE IFNULL(a.Status, 'Not Processed') END AS Status,
           x.BypassedPunches, IFNULL(w.Status, '') AS WfhRequestStatus, IFNULL(l.LeaveType, '') AS ZohoLeave,
           IF(x.RegularizedPunches > 0, 'Yes', 'No') AS Regularized,
           IF(x.BypassedPunches > 0, 'WFO/WFH Rule Bypassed', IFNULL(w.Reason, '')) AS Remark,
           a.ShiftCode, IFNULL(a.Status, '') AS ProcessedStatus
    FROM EmployeeDays x
    LEFT JOIN TA_DailyAttendance a ON a.EmpAutoId = x.EmpAutoId AND a.AttendanceDate = x.AttendanceDate
    LEFT JOIN TA_ZohoWfhRequests w ON w.ZohoWfhRequestId = x.WfhRequestId
    LEFT JOIN TA_ZohoLeaves l ON l.ZohoLeaveId = x.LeaveId
    WHERE IFNULL(WorkMode, '') = '' OR IF(w.Status = 'Approved', 'WFH', 'WFO') = WorkMode
    ORDER BY x.EmployeeId, x.AttendanceDate;
END //
DELIMITER ;
