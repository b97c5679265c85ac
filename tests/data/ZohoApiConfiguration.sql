-- Org Settings - Zoho API: a read-only group and a group without view rights on page 51, each
-- with a user (passwords Reader@123 and None@123).
REPLACE INTO TA_UserGroups (UserGroupId, UserGroupName) VALUES (40, 'Zoho Settings Reader'), (41, 'Zoho Settings None');
REPLACE INTO TA_PageRights (PageId, UserGroupId, viewPrv, addPrv, modifyPrv) VALUES (51, 40, 1, 0, NULL), (51, 41, 0, 0, 0);
REPLACE INTO TA_EmployeeMaster (EmpAutoId, EmployeeId, EmployeeName) VALUES (400, 'ZC400', 'Zoho Settings Reader'), (401, 'ZC401', 'Zoho Settings None');
REPLACE INTO TA_Users (UserId, LoginName, PasswordSalt, PasswordHash, UserGroupId, EmpAutoId) VALUES
    (40, 'zohoreader', '4a0c1e7b', SHA2(CONCAT('4a0c1e7b', 'Reader@123'), 256), 40, 400),
    (41, 'zohonone', '9d3f2b10', SHA2(CONCAT('9d3f2b10', 'None@123'), 256), 41, 401);
