/*
 * Builds the data for several attendance reports (weekly work hours, timesheet, raw punch data and
 * shift summary or details) through the rptEmp data layer and hands it over in Session. Each
 * loader picks a data call and a report file, checks whether rows came back, and either raises a
 * no-record message and clears blnCheckDataExits or writes header, source and file-name entries
 * under keys that carry its own suffix. A ScheduleId in the query string always switches to the
 * Filters, ReportName and ReportType based SelectReportData call instead of the interactive
 * parameters. The fields dtHdr, dtSource and rptFileName are shared, so the last loader run sets
 * them.
 */
using AjaxControlToolkit;
using BusinessAccessLayer;
using CrystalDecisions.Web;
using DevExpress.Web;
using System;
using System.Data;
using System.Resources;
using System.Web.UI;
using System.Web.UI.WebControls;
using Base;

public partial class Reports_ReportViewer : BasePage
{
    #region sql_server_select_code

    public void LoadWeeklyWorkHours()
    {
        // Spaces are turned back into plus signs because query-string decoding reads '+' as a
        // space, so a value sent as "A+B" arrives as "A B" and is restored to "A+B".
        string reportFileURL = Request.QueryString["ReportType"] == null ? "WeeklyWorkHours" : Request.QueryString["ReportType"].Replace(" ", "+");

		empName = employeeName;

		if (Request.QueryString["ScheduleId"] != null)
		{
			// For scheduled runs, ReportType "0" picks the detailed layout and any other value the
			// summary layout, overriding the ReportType query-string value.
			if (this.ReportType == "0")
			{
				reportFileURL = "DetailedReport";
			}
			else
			{
				reportFileURL = "SummaryReport";
			}

			this.dsEmp = this.rptEmp.SelectReportData(Filters, this.ReportName, this.ReportType);
		}
		else
		{
			this.dsEmp = this.rptEmp.SelectWeeklyWorkHours
			(
			empId, 
			Level, 
			dtFrom, 
			dtTo, 
			empName, 
			EmployeeCategory, 
			EmployeeType, 
			Convert.ToString(Session["UserGroupName"]), 
			Convert.ToString(Session["GradeLevel"]), 
			strSwipeCard, 
			Convert.ToInt16(ParentLevelid), 
			shft, 
			Designation, 
			Gender, 
			Convert.ToInt32(strEmpAutoId)
			);
		}

		// Emptiness is judged on "Table" only, although "Table1" supplies the main source and
		// "Table" becomes the details source.
		if (dsEmp.Tables["Table"] == null || dsEmp.Tables["Table"].Rows.Count == 0)
        {
            blnCheckDataExits = false;

            MessagewithClose(rm.GetString("Alert_Thereisnorecord", ci));
        }
        else
        {
			DataTable dtHeader = new DataTable();
			// With ParentLevelid 0 an empty header table is still stored, so the session key is
			// always overwritten and no earlier report's header is left behind.
			if (Convert.ToInt16(ParentLevelid) != 0)
			{
				dtHeader = rptEmp.getHeader(Convert.ToInt16(ParentLevelid));
				Session["Ses_rptHeader_Cumulative"] = dtHeader;
			}
			else
			{
				Session["Ses_rptHeader_Cumulative"] = dtHeader;
			}



			DataTable dtMain = dsEmp.Tables["Table1"].Copy();
            DataTable dtSourceDetails;
				DataTable dtReportHeader = GetReportHeader();
				dtHdr = dtReportHeader;
				dtSource = dtMain;
				dtSourceDetails = dsEmp.Tables["Table"].Copy();
				// Only the name "SummaryReport" selects the summary resource; "DetailedReport",
				// "WeeklyWorkHours" or any other query-string type resolve through the
				// "WeeklyWorkHours" resource key, which MapPath then turns into a physical path.
				rptFileName = Server.MapPath(rm.GetString(reportFileURL == "SummaryReport" ? "WeeklyWorkHoursSummary" : "WeeklyWorkHours", ci));

			//Session Variables
			Session["Report_Type"] = reportFileURL;
			Session["Ses_dtHdr_Cumulative"] = dtHdr;
			Session["Ses_dtSource_Cumulative"] = dtSource;
			Session["Ses_rptFileName_Cumulative"] = rptFileName;
			Session["Ses_dtSourceDetails_Cumulative"] = dtSourceDetails;

		}
	}

	public void LoadTimeSheetReport()
	{
		empName = employeeName;

		// Status keeps its existing value unless the query string supplies one.
		if (Request.QueryString["Status"] != null)
		{
			Status = Convert.ToString(Request.QueryString["Status"]);
		}

		//ProcessType 0 - Fetch Single Employee report
		dsEmp = rptEmp.TimeSheetReport(dtFrom, dtTo, employeeName, Level, empId, EmployeeCategory, EmployeeType, Convert.ToString(Session["UserGroupName"]), GradeLevel, strSwipeCard, Convert.ToInt16(ParentLevelid), Convert.ToInt32(Designation), Gender, Convert.ToInt32(strEmpAutoId), 0, Status);

		// Unlike the weekly report, the timesheet uses "Table" both for the empty check and as its
		// only data source.
		if (dsEmp.Tables["Table"] == null || dsEmp.Tables["Table"].Rows.Count == 0)
        {
            blnCheckDataExits = false;

            MessagewithClose(rm.GetString("Alert_Thereisnorecord", ci));
        }
        else
        {
			DataTable dtHeader = new DataTable();
			if (Convert.ToInt16(ParentLevelid) != 0)
			{
				dtHeader = rptEmp.getHeader(Convert.ToInt16(ParentLevelid));
				Session["Ses_rptHeader_TimeSheet"] = dtHeader;
			}
			else
			{
				Session["Ses_rptHeader_TimeSheet"] = dtHeader;
			}



			DataTable dtReportHeader = GetReportHeader();
			dtHdr = dtReportHeader;
			DataTable dtMain = dsEmp.Tables["Table"].Copy();


			rptFileName = Server.MapPath(rm.GetString("TimeSheetReport", ci));
			//Session Variables
			Session["Ses_dtHdr_TimeSheet"] = dtHdr;
			Session["Ses_dtSource_TimeSheet"] = dtMain;
			Session["Ses_rptFileName_TimeSheet"] = rptFileName;

		}
	}

	/// <summary>
	/// Returns an empty table rather than null when the set, its tables or "Table" is missing, so
	/// callers can read Rows.Count without checks; otherwise it returns a copy detached from the
	/// set.
	/// </summary>
	private DataTable GetRawDataTable(DataSet data)
	{
		if (data == null || data.Tables == null || !data.Tables.Contains("Table") || data.Tables["Table"] == null)
		{
			return new DataTable();
		}

		return data.Tables["Table"].Copy();
	}

	public void RawData()
    {
		DataTable dtHeader = new DataTable();

		// The header row carries blank heading and address fields and a fixed report name; only
		// the date range is filled from data.
		dtHeader = hdrTable.CreateHeader();
		dtHeader.TableName = "Header";
		DataRow dr1 = dtHeader.NewRow();
		dr1["Link"] = 1;
		dr1["Hdr1"] = "";
		dr1["Hdr2"] = "";
		dr1["Address1"] = "";
		dr1["Address2"] = "";
		dr1["ReportName"] = "Form 25 Report";

		String strFromDate = "";
		String strToDate = "";

		strFromDate = Convert.ToString(Request.QueryString["dtFrom"]);
		strToDate = Convert.ToString(Request.QueryString["dtTo"]);
		// GetDateMonth's first row supplies from and to dates in columns 0 and 1; with no rows
		// both are left as empty strings.
		dtDate = rptEmp.GetDateMonth(strFromDate, strToDate);

		if (dtDate.Rows.Count > 0)
		{
			dr1["FromDate"] = dtDate.Rows[0][0];
			dr1["ToDate"] = dtDate.Rows[0][1];
		}
		else
		{
			dr1["ToDate"] = "";
			dr1["FromDate"] = "";
		}

		dtHeader.Rows.Add(dr1);
		// This local empId hides the class field of the same name for the rest of the method and
		// is taken straight from the "empid" query-string value.
		string empId = Convert.ToString(Request.QueryString["empid"]);

		DataTable dtLevelHeader = new DataTable();
		if (Convert.ToInt16(ParentLevelid) != 0)
		{
			dtLevelHeader = rptEmp.getHeader(Convert.ToInt16(ParentLevelid));
			Session["Ses_rptHeader_RawData"] = dtLevelHeader;
		}
		else
		{
			Session["Ses_rptHeader_RawData"] = dtLevelHeader;
		}



		DataSet dsRawData = new DataSet();
		DataTable dtRawData = new DataTable();

		// Three sources: a scheduled run uses SelectReportData, RawDataDashboard equal to 1 uses
		// RawData with ProcessType and DeviceId, and any other value uses RawDataDashBoard with
		// the file RptRawDataDashboard.rpt.
		if (Request.QueryString["ScheduleId"] != null)
		{
			dsRawData = this.rptEmp.SelectReportData(Filters, this.ReportName, this.ReportType);

			dtRawData = GetRawDataTable(dsRawData);
			rptFileName = Server.MapPath(rm.GetString("ReportFile_RawData", ci));
		}
		else if (RawDataDashboard == 1)
		{
			dsRawData = rptEmp.RawData(strFromDate, strToDate, empId, employeeName, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(ParentLevelid), EmployeeCategory, EmployeeType, Convert.ToInt32(Designation), Gender, ProcessType, Convert.ToInt32(strEmpAutoId), DeviceId);
			dtRawData = GetRawDataTable(dsRawData);
			rptFileName = Server.MapPath(rm.GetString("ReportFile_RawData", ci));
		}
		else
		{
			dsRawData = rptEmp.RawDataDashBoard(strFromDate, strToDate, empId, employeeName, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(ParentLevelid), EmployeeCategory, EmployeeType, Convert.ToInt32(Designation), Gender, Convert.ToInt32(strEmpAutoId));
			dtRawData = GetRawDataTable(dsRawData);
			rptFileName = Server.MapPath("RptRawDataDashboard.rpt");
		}


		dtHdr = dtHeader;
		dtSource = dtRawData;
		// Session is written before the empty check, so an empty result still replaces any earlier
		// raw-data entries.
		Session["Ses_dtHdr_RawData"] = dtHdr;
		Session["Ses_dtSource_RawData"] = dtSource;
		Session["Ses_rptFileName_RawData"] = rptFileName;

		if (dtRawData.Rows.Count == 0)
		{
			blnCheckDataExits = false;

			MessagewithClose(rm.GetString("Alert_Thereisnorecord", ci));
		}
	}

	public void RawData_Latest()
	{
		DataTable dtHeader = new DataTable();

		dtHeader = hdrTable.CreateHeader();
		dtHeader.TableName = "Header";
		DataRow dr1 = dtHeader.NewRow();
		dr1["Link"] = 1;
		dr1["Hdr1"] = "";
		dr1["Hdr2"] = "";
		dr1["Address1"] = "";
		dr1["Address2"] = "";
		dr1["ReportName"] = "Form 25 Report";


		// Dates come from the query string only for interactive runs; a scheduled run keeps
		// whatever dtFrom and dtTo already hold.
		if (Request.QueryString["ScheduleId"] == null)
		{
			dtFrom = "";
			dtTo = "";

			dtFrom = Convert.ToString(Request.QueryString["dtFrom"]);
			dtTo = Convert.ToString(Request.QueryString["dtTo"]);
		}


		dtDate = rptEmp.GetDateMonth(dtFrom, dtTo);

		if (dtDate.Rows.Count > 0)
		{
			dr1["FromDate"] = dtDate.Rows[0][0];
			dr1["ToDate"] = dtDate.Rows[0][1];
		}
		else
		{
			dr1["ToDate"] = "";
			dr1["FromDate"] = "";
		}

		dtHeader.Rows.Add(dr1);
		string empId = Convert.ToString(Request.QueryString["empid"]);

		DataTable dtLevelHeader = new DataTable();
		if (Convert.ToInt16(ParentLevelid) != 0)
		{
			dtLevelHeader = rptEmp.getHeader(Convert.ToInt16(ParentLevelid));
			Session["Ses_rptHeader_RawData_Latest"] = dtLevelHeader;
		}
		else
		{
			Session["Ses_rptHeader_RawData_Latest"] = dtLevelHeader;
		}



		DataSet dsRawData = new DataSet();
		DataTable dtRawData = new DataTable();

		if (Request.QueryString["ScheduleId"] != null)
		{
			dsRawData = this.rptEmp.SelectReportData(Filters, this.ReportName, this.ReportType);

			dtRawData = GetRawDataTable(dsRawData);
			rptFileName = Server.MapPath(rm.GetString("ReportFile_RawDataLatest", ci));
		}
		else if (RawDataDashboard == 1)
		{
			dsRawData = rptEmp.RawData(dtFrom, dtTo, empId, employeeName, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(ParentLevelid), EmployeeCategory, EmployeeType, Convert.ToInt32(Designation), Gender, ProcessType, Convert.ToInt32(strEmpAutoId), DeviceId);
			dtRawData = GetRawDataTable(dsRawData);
			rptFileName = Server.MapPath(rm.GetString("ReportFile_RawDataLatest", ci));
		}
		else
		{
			dsRawData = rptEmp.RawDataDashBoard(dtFrom, dtTo, empId, employeeName, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(ParentLevelid), EmployeeCategory, EmployeeType, Convert.ToInt32(Designation), Gender, Convert.ToInt32(strEmpAutoId));
			dtRawData = GetRawDataTable(dsRawData);
			// Unlike RawData, the dashboard file name here is looked up through a resource key
			// instead of being a literal path.
			rptFileName = Server.MapPath(rm.GetString("ReportFile_RptRawDataDashboard", ci));
		}


		dtHdr = dtHeader;
		dtSource = dtRawData;
		Session["Ses_dtHdr_RawData_Latest"] = dtHdr;
		Session["Ses_dtSource_RawData_Latest"] = dtSource;
		Session["Ses_rptFileName_RawData_Latest"] = rptFileName;

		if (dtRawData.Rows.Count == 0)
		{
			blnCheckDataExits = false;

			MessagewithClose(rm.GetString("Alert_Thereisnorecord", ci));
		}
	}

    public void LoadSummaryReport()
    {
        DataTable dtHeader = new DataTable();
        // The header is stored before the data is fetched, so it is set even when no rows come
        // back.
        if (Convert.ToInt16(ParentLevelid) != 0)
        {
            dtHeader = rptEmp.getHeader(Convert.ToInt16(ParentLevelid));
			Session["Ses_rptHeader_Summary"] = dtHeader;
        }
        else
        {
			Session["Ses_rptHeader_Summary"] = dtHeader;
		}



		DataSet dsSumOrDet = new DataSet();

		if (Request.QueryString["ScheduleId"] != null)
		{
			dsSumOrDet = this.rptEmp.SelectReportData(Filters, this.ReportName, this.ReportType);

			rptFileName = Server.MapPath(rm.GetString("SummaryReport", ci));
			DataTable dtSourceShiftCumulative = new DataTable();
			// Scheduled and summary runs both expect a second table, stored separately as the
			// shift source; the details branch stores none.
			dtSourceShiftCumulative = dsSumOrDet.Tables[1];
			Session["Ses_dtSource_SummaryShift"] = dtSourceShiftCumulative;
		}
		else if (ReportType == "SummaryReport")
		{
            dsSumOrDet = rptEmp.SelectSummaryReport(dtFrom, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(ParentLevelid), shft, 1, Convert.ToInt32(strEmpAutoId));
			rptFileName = Server.MapPath(rm.GetString("SummaryReport", ci));

			DataTable dtSourceShiftCumulative = new DataTable();
			dtSourceShiftCumulative = dsSumOrDet.Tables[1];
			Session["Ses_dtSource_SummaryShift"] = dtSourceShiftCumulative;
		}
		else if (ReportType == "DetailsReport")
		{
            dsSumOrDet = rptEmp.SelectDetailsReport(dtFrom, Convert.ToString(Session["UserGroupName"]), Convert.ToInt16(ParentLevelid), shft, Convert.ToInt32(strEmpAutoId));
			rptFileName = Server.MapPath(rm.GetString("DetailsReport", ci));
		}

		// Tables[0] decides emptiness and becomes the main source for every branch.
		if (dsSumOrDet.Tables[0].Rows.Count > 0)
		{
			DataTable dtReportHeader = GetReportHeader();
			dtHdr = dtReportHeader;
			dtSource = dsSumOrDet.Tables[0];

			Session["Ses_dtHdr_Summary"] = dtHdr;
			Session["Ses_dtSource_Summary"] = dtSource;
			Session["Ses_rptFileName_Summary"] = rptFileName;

		}
		else
		{
			// On no rows nothing under the Summary keys is updated except the header written
			// above.
			blnCheckDataExits = false;

			MessagewithClose(rm.GetString("Alert_Thereisnorecord", ci));
		}
	}

	#endregion
}
