using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using MySqlConnector;

namespace BusinessAccessLayer
{
    /// <summary>
    /// Report data: runs the report procedures of the database.
    /// </summary>
    public class GetReports
    {
        /// <summary>
        /// Runs the stored procedure with the Hashtable's @-named values. A parameter the procedure
        /// has and the caller leaves out is passed as NULL. Each result set becomes a table of the
        /// DataSet: "Table", "Table1", ...
        /// </summary>
        public static DataSet GetDataSet(string procedureName, Hashtable parameters)
        {
            DataSet ds = new DataSet();
            using (MySqlConnection con = new MySqlConnection(ConfigurationManager.ConnectionStrings["TAConnection"].ConnectionString))
            {
                con.Open();
                MySqlCommand names = new MySqlCommand("SELECT PARAMETER_NAME FROM information_schema.PARAMETERS WHERE SPECIFIC_SCHEMA = DATABASE() AND SPECIFIC_NAME = @Name AND ROUTINE_TYPE = 'PROCEDURE' AND PARAMETER_NAME IS NOT NULL ORDER BY ORDINAL_POSITION", con);
                names.Parameters.AddWithValue("@Name", procedureName);
                MySqlCommand cmd = new MySqlCommand("", con);
                List<string> list = new List<string>();
                using (MySqlDataReader reader = names.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = "@" + reader.GetString(0);
                        object value = null;
                        foreach (DictionaryEntry entry in parameters)
                        {
                            if (string.Equals(Convert.ToString(entry.Key), name, StringComparison.OrdinalIgnoreCase))
                            {
                                value = entry.Value;
                            }
                        }
                        cmd.Parameters.AddWithValue(name, value ?? DBNull.Value);
                        list.Add(name);
                    }
                }
                cmd.CommandText = "CALL `" + procedureName.Replace("`", "") + "`(" + string.Join(",", list) + ")";
                new MySqlDataAdapter(cmd).Fill(ds);
            }
            return ds;
        }

        // The header lines (Hdr1, Hdr2, Address1, Address2) of the level.
        public DataTable getHeader(int parentLevelId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@ParentLevelId", parentLevelId);
            return GetDataSet("Proc_TA_Rpt_GetHeader", ht).Tables[0];
        }

        // One row of the two dates (yyyy-MM-dd) as shown on a report; none when the from date is
        // not a date.
        public DataTable GetDateMonth(string fromDate, string toDate)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", fromDate);
            ht.Add("@ToDat", toDate);
            return GetDataSet("Proc_TA_Rpt_GetDateMonth", ht).Tables[0];
        }

        // "Table": the attendance per employee-day; "Table1": the totals per employee and week.
        public DataSet SelectWeeklyWorkHours(string empId, string level, string fromDate, string toDate, string empName, int employeeCategory, int employeeType,
            string userGroupName, string gradeLevel, string swipeCard, int parentLevelId, int shift, string designation, string gender, int empAutoId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", fromDate);
            ht.Add("@ToDat", toDate);
            ht.Add("@empId", empId);
            ht.Add("@EmployeeName", empName);
            ht.Add("@LevelID", level);
            ht.Add("@EmpSwipeCard", swipeCard);
            ht.Add("@EmployeeCategory", employeeCategory);
            ht.Add("@EmployeeType", employeeType);
            ht.Add("@DesignationID", Convert.ToInt32(designation));
            ht.Add("@Gender", gender);
            ht.Add("@Shift", shift);
            return GetDataSet("Proc_TA_Rpt_WeeklyWorkHours", ht);
        }

        // The attendance per employee-day of the status given (all when blank).
        public DataSet TimeSheetReport(string fromDate, string toDate, string empName, string level, string empId, int employeeCategory, int employeeType,
            string userGroupName, string gradeLevel, string swipeCard, int parentLevelId, int designation, string gender, int empAutoId, int processType, string status)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", fromDate);
            ht.Add("@ToDat", toDate);
            ht.Add("@empId", empId);
            ht.Add("@EmployeeName", empName);
            ht.Add("@LevelID", level);
            ht.Add("@EmpSwipeCard", swipeCard);
            ht.Add("@EmployeeCategory", employeeCategory);
            ht.Add("@EmployeeType", employeeType);
            ht.Add("@DesignationID", designation);
            ht.Add("@Gender", gender);
            ht.Add("@Status", status);
            return GetDataSet("Proc_TA_Rpt_TimeSheet", ht);
        }

        // The device punches of the range, of the device given (all when blank).
        public DataSet RawData(string fromDate, string toDate, string empId, string empName, string userGroupName, int parentLevelId, int employeeCategory,
            int employeeType, int designation, string gender, int processType, int empAutoId, string deviceId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", fromDate);
            ht.Add("@ToDat", toDate);
            ht.Add("@empId", empId);
            ht.Add("@EmployeeName", empName);
            ht.Add("@EmployeeCategory", employeeCategory);
            ht.Add("@EmployeeType", employeeType);
            ht.Add("@DesignationID", designation);
            ht.Add("@Gender", gender);
            ht.Add("@DeviceId", deviceId);
            return GetDataSet("Proc_TA_Rpt_RawData", ht);
        }

        // The device punches of the range, of every device.
        public DataSet RawDataDashBoard(string fromDate, string toDate, string empId, string empName, string userGroupName, int parentLevelId, int employeeCategory,
            int employeeType, int designation, string gender, int empAutoId)
        {
            return RawData(fromDate, toDate, empId, empName, userGroupName, parentLevelId, employeeCategory, employeeType, designation, gender, 0, empAutoId, "");
        }

        // The day's employees per shift and status; with type 1, Tables[1] holds the totals per shift.
        public DataSet SelectSummaryReport(string date, string userGroupName, int parentLevelId, int shift, int type, int empAutoId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", date);
            ht.Add("@Shift", shift);
            ht.Add("@Type", type);
            return GetDataSet("Proc_TA_Rpt_DailySummary", ht);
        }

        // The day's attendance per employee.
        public DataSet SelectDetailsReport(string date, string userGroupName, int parentLevelId, int shift, int empAutoId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", date);
            ht.Add("@Shift", shift);
            return GetDataSet("Proc_TA_Rpt_DailyDetails", ht);
        }

        // The audit trail rows of the range, of the table description and operation given.
        public DataSet SelectAuditTrail(string fromDate, string toDate, string tableDescription, string operation)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", fromDate);
            ht.Add("@ToDat", toDate);
            ht.Add("@TableDescription", tableDescription);
            ht.Add("@Operation", operation);
            return GetDataSet("Proc_TA_Rpt_AuditTrail", ht);
        }

        // The detailed attendance per employee of the range.
        public DataSet SelectDetailAttend(string fromDate, string toDate, string empId, string empName, string level, string userGroupName, string gradeLevel,
            string swipeCard, int parentLevelId, int designation, string gender, int employeeCategory, int employeeType, int empAutoId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@fromDat", fromDate);
            ht.Add("@ToDat", toDate);
            ht.Add("@empId", empId);
            ht.Add("@EmployeeName", empName);
            ht.Add("@LevelID", level);
            ht.Add("@UserGroupName", userGroupName);
            ht.Add("@GradeLevel", gradeLevel);
            ht.Add("@EmpSwipeCard", swipeCard);
            ht.Add("@ParentId", parentLevelId);
            ht.Add("@DesignationID", designation);
            ht.Add("@Gender", gender);
            ht.Add("@EmployeeCategory", employeeCategory);
            ht.Add("@EmployeeType", employeeType);
            ht.Add("@EmpAutoId", empAutoId);
            return GetDataSet("Proc_TA_Rpt_SelectDetailAttend", ht);
        }

        // The detailed attendance of the licensed variant (page 185): the same procedure, for the user's own
        // employees when ReportsBasedOn is set (empAutoId; 0 = all).
        public DataSet SelectDetailAttend_Old(string fromDate, string toDate, string empId, string empName, string level, string userGroupName, string gradeLevel,
            string swipeCard, long empAutoId, int designation, string gender, int parentLevelId, int type)
        {
            return SelectDetailAttend(fromDate, toDate, empId, empName, level, userGroupName, gradeLevel, swipeCard, parentLevelId, designation, gender, 0, 0, (int)empAutoId);
        }

        // The detailed attendance that the Tally XML export writes.
        public DataSet Select_DetailAttendanceforExportTally(string fromDate, string toDate, string empId, string empName, string level, string userGroupName, string gradeLevel,
            string swipeCard, int parentLevelId, int designation, string gender, int employeeCategory, int employeeType, int empAutoId)
        {
            return SelectDetailAttend(fromDate, toDate, empId, empName, level, userGroupName, gradeLevel, swipeCard, parentLevelId, designation, gender, employeeCategory, employeeType, empAutoId);
        }

        // The employee filters stored in the e-mail schedule (empid, EmployeeName, EmployeeCategory, EmployeeType,
        // EmpSwipeCard, DesignationID, Gender) and its ParentID.
        public DataSet GetEmailSchedulerFilterDetails(int scheduleId)
        {
            Hashtable ht = new Hashtable();
            ht.Add("@ScheduleId", scheduleId);
            return GetDataSet("Proc_TA_Rpt_GetEmailSchedulerFilterDetails", ht);
        }

        // A scheduled run: the report's procedure with the schedule's stored filters ('@name=value,'
        // list; '~' for ',' inside a value; a blank value is NULL), Duration_From and Duration_To standing for the first
        // of the current month and today.
        public DataSet SelectReportData(string filters, string reportName, string reportType)
        {
            Hashtable ht = new Hashtable();
            foreach (string filter in Convert.ToString(filters).Split(','))
            {
                string[] pair = filter.Split(new char[] { '=' }, 2);
                if (pair.Length < 2)
                {
                    continue;
                }
                string value = pair[1].Trim().Replace("~", ",");
                if (value == "Duration_From")
                {
                    value = new cls_Common().CurrentMonthStartDate().ToString("yyyy-MM-dd");
                }
                else if (value == "Duration_To")
                {
                    value = DateTime.Today.ToString("yyyy-MM-dd");
                }
                ht[pair[0].Trim()] = value == "" ? null : value;
            }
            string procedureName;
            switch (reportName)
            {
                case "WeeklyWorkHours":
                    procedureName = "Proc_TA_Rpt_WeeklyWorkHours";
                    break;
                case "TimeSheetReport":
                    procedureName = "Proc_TA_Rpt_TimeSheet";
                    break;
                case "RawData":
                case "RawData_Latest":
                    procedureName = "Proc_TA_Rpt_RawData";
                    break;
                case "Summary":
                    procedureName = "Proc_TA_Rpt_DailySummary";
                    break;
                default: // DetailedAttendance
                    procedureName = "Proc_TA_Rpt_SelectDetailAttend";
                    break;
            }
            return GetDataSet(procedureName, ht);
        }
    }
}
