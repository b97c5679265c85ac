/*
 * Builds one Crystal report per request from query-string and session values. Page_Load reads the
 * parameters into fields, replaces the filters with a stored schedule's when ScheduleId is given,
 * and calls the loader chosen by ReportName. The audit trail and detailed attendance loaders fetch
 * rows through GetReports. On success they set dtHdr, dtSource and rptFileName; on no rows they
 * clear blnCheckDataExits and show an alert that closes the window. ShowReport then joins the
 * header, the rows and, for two reports, a table kept in session into one DataSet and binds it to
 * the viewer. The loaders read the fields Page_Load fills, so they only work after it has run.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Web;
using BusinessAccessLayer;
using CrystalDecisions.CrystalReports.Engine;

/// <summary>
/// The report viewer's page: the report's values from the query string the report pages build,
/// the loader picked by ReportName, and the loaded report shown in the Crystal viewer.
/// </summary>
public partial class Reports_ReportViewer
{
    /// <summary>
    /// Data access used by the loaders for report rows, the level's header lines and the formatted
    /// date range.
    /// </summary>
    GetReports rptEmp = new GetReports();
    HeaderInformation hdrTable = new HeaderInformation();
    /// <summary>
    /// rm and ci are set at the start of Page_Load, before any loader uses them, so alert texts and
    /// layout file paths come from the session language's resources.
    /// </summary>
    ResourceManager rm;
    CultureInfo ci;

    DataSet dsEmp = new DataSet();
    DataTable dtHdr;
    DataTable dtSource;
    DataTable dtDate;
    /// <summary>
    /// Filled through Server.MapPath from a resource path only when a loader finds rows; otherwise
    /// it stays empty and ShowReport is never reached.
    /// </summary>
    string rptFileName = "";
    /// <summary>
    /// Starts true on each request and is set false by a loader that finds no rows; together with
    /// the dtSource check it gates ShowReport.
    /// </summary>
    bool blnCheckDataExits = true;

    // The query string's values (Filters: the schedule's stored filters).
    string ReportName, ReportType, dtFrom, dtTo, empId, empName, employeeName, Level, ParentLevelid, GradeLevel;
    string strSwipeCard, Designation, Gender, TableDescription, Operation, Status, DeviceId, Filters, strEmpAutoId;
    int EmployeeCategory, EmployeeType, shft, RawDataDashboard, ProcessType;

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);

        // Load the Localisation File
        rm = new ResourceManager(Convert.ToString(Session["Session_ActiveLanguage"]), Assembly.Load("App_GlobalResources"));
        ci = Thread.CurrentThread.CurrentCulture;

        ReportName = Convert.ToString(Request.QueryString["ReportName"]);
        ReportType = Convert.ToString(Request.QueryString["ReportType"]);
        dtFrom = Convert.ToString(Request.QueryString["dtFrom"]);
        dtTo = Convert.ToString(Request.QueryString["dtTo"]);
        empId = Convert.ToString(Request.QueryString["empid"]);
        // Convert.ToInt32 turns a missing key (null) into 0, but an empty or non-numeric value
        // throws FormatException; the same holds for the other Int32 parameters.
        shft = Convert.ToInt32(Request.QueryString["shft"]);
        employeeName = Convert.ToString(Request.QueryString["EmpName"]);
        Level = Convert.ToString(Request.QueryString["Level"]);
        EmployeeCategory = Convert.ToInt32(Request.QueryString["EmpCategory"]);
        EmployeeType = Convert.ToInt32(Request.QueryString["EmpType"]);
        // Passing through Int16 turns a missing ParentLevelId into "0", which GetReportHeader
        // reads as no level; a value above 32767 throws OverflowException.
        ParentLevelid = Convert.ToString(Convert.ToInt16(Request.QueryString["ParentLevelId"]));
        GradeLevel = Convert.ToString(Request.QueryString["GradeLevel"]);
        strSwipeCard = Convert.ToString(Request.QueryString["SwipeCard"]);
        // Designation is normalised through Int32, so a missing key becomes "0" and an empty value
        // throws.
        Designation = Convert.ToString(Convert.ToInt32(Request.QueryString["Designation"]));
        Gender = Convert.ToString(Request.QueryString["Gender"]);
        TableDescription = Convert.ToString(Request.QueryString["TableDescription"]);
        Operation = Convert.ToString(Request.QueryString["Operation"]);
        Status = Convert.ToString(Request.QueryString["Status"]);
        RawDataDashboard = Convert.ToInt32(Request.QueryString["RawDataDashboard"]);
        ProcessType = Convert.ToInt32(Request.QueryString["ProcessType"]);
        DeviceId = Convert.ToString(Request.QueryString["DeviceId"]);

        // Reports based on the user: his own id, else 0.
        strEmpAutoId = Convert.ToString(Session["ReportsBasedOn"]) == "False" ? "0" : Convert.ToString(Convert.ToInt32(Session["EmpAutoID"]));

        // A scheduled run takes its filters from the schedule.
        if (Request.QueryString["ScheduleId"] != null)
        {
            // The schedule is looked up by its id; with no matching row, Filters stays null.
            Hashtable htSchedule = new Hashtable();
            htSchedule.Add("@ScheduleId", Convert.ToInt32(Request.QueryString["ScheduleId"]));
            DataTable dtSchedule = GetReports.GetDataSet("Proc_TA_Rpt_SelectEmailSchedule", htSchedule).Tables[0];
            if (dtSchedule.Rows.Count > 0)
            {
                Filters = Convert.ToString(dtSchedule.Rows[0]["Filters"]);
            }
        }

        // A ReportName that matches no case leaves dtSource null, so the page shows neither a
        // report nor an alert.
        switch (ReportName)
        {
            case "WeeklyWorkHours":
                LoadWeeklyWorkHours();
                break;
            case "TimeSheetReport":
                // For the time sheet, the next line takes dtSource from the session table,
                // whatever the loader left in it.
                LoadTimeSheetReport();
                // The time sheet keeps its rows only in session.
                dtSource = (DataTable)Session["Ses_dtSource_TimeSheet"];
                break;
            case "RawData":
                RawData();
                break;
            case "RawData_Latest":
                RawData_Latest();
                break;
            case "Summary":
                LoadSummaryReport();
                break;
            case "AuditTrail":
                LoadAuditTrail();
                break;
            case "DetailedAttendance":
                LoadDetailedAttendance();
                break;
        }

        // dtSource is still null when no case matched or the time sheet's session table is
        // missing; both checks must pass before ShowReport, which dereferences dtHdr and dtSource.
        if (blnCheckDataExits && dtSource != null)
        {
            ShowReport();
        }
    }

    /// <summary>
    /// Loads the audit trail rows of the dates, table description and operation.
    /// </summary>
    public void LoadAuditTrail()
    {
        dsEmp = rptEmp.SelectAuditTrail(dtFrom, dtTo, TableDescription, Operation);

        // Tables["Table"] gives null when the DataSet has no table of that name, so a result with
        // no table and a table with no rows take the same branch: alert, close, no report.
        if (dsEmp.Tables["Table"] == null || dsEmp.Tables["Table"].Rows.Count == 0)
        {
            blnCheckDataExits = false;

            MessagewithClose(rm.GetString("Alert_Thereisnorecord", ci));
        }
        else
        {
            dtHdr = GetReportHeader();
            // The copy detaches the rows from dsEmp; ShowReport copies again for its own DataSet.
            dtSource = dsEmp.Tables["Table"].Copy();
            rptFileName = Server.MapPath(rm.GetString("ReportFile_AuditTrail", ci));
        }
    }

    /// <summary>
    /// Loads the detailed attendance for the filters, or for the schedule's filters in a
    /// scheduled run.
    /// </summary>
    public void LoadDetailedAttendance()
    {
        // A scheduled run passes the schedule's stored Filters string, which is null when no
        // schedule row was found. A direct run passes each filter, with strEmpAutoId as "0" or the
        // user's own id.
        if (Request.QueryString["ScheduleId"] != null)
        {
            dsEmp = rptEmp.SelectReportData(Filters, ReportName, ReportType);
        }
        else
        {
            dsEmp = rptEmp.SelectDetailAttend(dtFrom, dtTo, empId, employeeName, Level, Convert.ToString(Session["UserGroupName"]), GradeLevel, strSwipeCard,
                Convert.ToInt16(ParentLevelid), Convert.ToInt32(Designation), Gender, EmployeeCategory, EmployeeType, Convert.ToInt32(strEmpAutoId));
        }

        if (dsEmp.Tables["Table"] == null || dsEmp.Tables["Table"].Rows.Count == 0)
        {
            blnCheckDataExits = false;

            MessagewithClose(rm.GetString("Alert_Thereisnorecord", ci));
        }
        else
        {
            dtHdr = GetReportHeader();
            dtSource = dsEmp.Tables["Table"].Copy();
            rptFileName = Server.MapPath(rm.GetString("ReportFile_DetailedAttendance", ci));
        }
    }

    /// <summary>
    /// The report's header: the level's header lines, the report's name and its dates.
    /// </summary>
    private DataTable GetReportHeader()
    {
        // Empty strings are set first so that the row is complete when ParentLevelid is 0 or
        // getHeader returns no row.
        DataTable dtHeader = hdrTable.CreateHeader();
        dtHeader.TableName = "Header";
        DataRow dr = dtHeader.NewRow();
        dr["Link"] = 1;
        dr["Hdr1"] = "";
        dr["Hdr2"] = "";
        dr["Address1"] = "";
        dr["Address2"] = "";
        if (Convert.ToInt16(ParentLevelid) != 0)
        {
            DataTable dtLevelHeader = rptEmp.getHeader(Convert.ToInt16(ParentLevelid));
            if (dtLevelHeader.Rows.Count > 0)
            {
                dr["Hdr1"] = Convert.ToString(dtLevelHeader.Rows[0]["Hdr1"]);
                dr["Hdr2"] = Convert.ToString(dtLevelHeader.Rows[0]["Hdr2"]);
                dr["Address1"] = Convert.ToString(dtLevelHeader.Rows[0]["Address1"]);
                dr["Address2"] = Convert.ToString(dtLevelHeader.Rows[0]["Address2"]);
            }
        }
        dr["ReportName"] = ReportName;
        // The first row's first two columns become FromDate and ToDate; with no row, both are
        // empty.
        dtDate = rptEmp.GetDateMonth(dtFrom, dtTo);
        if (dtDate.Rows.Count > 0)
        {
            dr["FromDate"] = dtDate.Rows[0][0];
            dr["ToDate"] = dtDate.Rows[0][1];
        }
        else
        {
            dr["FromDate"] = "";
            dr["ToDate"] = "";
        }
        dtHeader.Rows.Add(dr);
        return dtHeader;
    }

    /// <summary>
    /// Shows the loaded report: its layout file with the header and the rows (and the weekly
    /// report's days, the summary's totals per shift as its sub-reports).
    /// </summary>
    private void ShowReport()
    {
        DataSet dsReport = new DataSet();
        // A DataTable can belong to only one DataSet, so the header and the rows are added as
        // copies rather than the tables held in fields or session.
        DataTable dtReportHeader = dtHdr.Copy();
        dtReportHeader.TableName = "Header";
        dsReport.Tables.Add(dtReportHeader);
        dsReport.Tables.Add(dtSource.Copy());
        if (ReportName == "WeeklyWorkHours")
        {
            // Needs Ses_dtSourceDetails_Cumulative in session; if it is missing, Copy is called on
            // null and throws NullReferenceException.
            dsReport.Tables.Add(((DataTable)Session["Ses_dtSourceDetails_Cumulative"]).Copy());
        }
        // The summary's shift totals are added for every ReportType except DetailsReport, and
        // Ses_dtSource_SummaryShift must then be in session.
        if (ReportName == "Summary" && ReportType != "DetailsReport")
        {
            dsReport.Tables.Add(((DataTable)Session["Ses_dtSource_SummaryShift"]).Copy());
        }

        ReportDocument rptDoc = new ReportDocument();
        // The layout is loaded before the data is set; the path is whatever rptFileName holds from
        // the loader.
        rptDoc.Load(rptFileName);
        rptDoc.SetDataSource(dsReport);
        CrystalReportViewer1.ReportSource = rptDoc;
    }

    // Shows the text in an alert, then closes the report window.
    private void MessagewithClose(string text)
    {
        // JavaScriptStringEncode escapes quotes and line breaks so the text cannot end the
        // script's string literal early. The fixed key means a second call in the same request
        // registers nothing more.
        ClientScript.RegisterStartupScript(GetType(), "MessagewithClose", "alert('" + HttpUtility.JavaScriptStringEncode(text) + "');window.close();", true);
    }
}
