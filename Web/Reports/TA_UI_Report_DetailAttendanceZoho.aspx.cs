/*
 * Shows a daily attendance report to SuperAdmin users only, for a date range of at most 92 days,
 * filtered by employee code and work mode. LoadData checks the form and runs the daily report
 * procedure, and both Bind and the CSV export start from its table. Bind counts statuses into
 * clickable tiles and then filters the grid by the status kept in view state. Clicking a grid row
 * calls ShowRecord, which runs two more queries for that employee and day and fills a detail
 * panel.
 */
using Base;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web.UI.WebControls;

public partial class Reports_TA_UI_Report_DetailAttendanceZoho : BasePage
{
    /// <summary>
    /// Index of the Status cell that grdDaily_RowDataBound colours; it must match the Status
    /// column's position in the grid markup.
    /// </summary>
    private const int StatusColumn = 9;

    /// <summary>
    /// Kept in view state so the chosen tile survives postbacks; an empty or missing value means no
    /// status filter.
    /// </summary>
    private string StatusFilter
    {
        get { return Convert.ToString(ViewState["StatusFilter"]); }
        set { ViewState["StatusFilter"] = value; }
    }

    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        // The group name is compared case-insensitively; any other group, or no session value,
        // gets a 403 response, and Response.End stops the rest of the page.
        if (!string.Equals(Convert.ToString(Session["UserGroupName"]), "SuperAdmin", StringComparison.OrdinalIgnoreCase))
        {
            Response.StatusCode = 403;
            Response.End();
            return;
        }

        // Defaults are set only on the first request, so dates the user typed are kept on
        // postbacks: from the first of the current month to today.
        if (!IsPostBack)
        {
            DateTime today = DateTime.Today;
            txtFromDate.Text = new DateTime(today.Year, today.Month, 1)
                .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            txtToDate.Text = today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A distinct key for each alert in one request; scripts registered under a repeated type and
    /// key are added only once, so later messages would be lost.
    /// </summary>
    private int alertCount;

    private void Alert(string message)
    {
        // JavaScriptStringEncode escapes quotes and line breaks so the message cannot end the
        // script's string literal early.
        Page.ClientScript.RegisterStartupScript(GetType(), "dzAlert" + alertCount++,
            "alert('" + System.Web.HttpUtility.JavaScriptStringEncode(message) + "');", true);
    }

    protected void btnView_Click(object sender, EventArgs e)
    {
        // A new search clears the tile filter and hides any open record.
        StatusFilter = "";
        pnlRecord.Visible = false;
        Bind();
    }

    protected void Tile_Command(object sender, CommandEventArgs e)
    {
        string selected = Convert.ToString(e.CommandArgument);
        // Clicking the active tile again clears the filter; with "Leave" active, Leave gives ""
        // and Absent gives "Absent".
        StatusFilter = StatusFilter == selected ? "" : selected;
        pnlRecord.Visible = false;
        Bind();
    }

    protected void btnClose_Click(object sender, EventArgs e)
    {
        pnlRecord.Visible = false;
    }

    // The summary tiles show every day regardless of the filter.
    private void Bind()
    {
        // Null means LoadData has already queued an alert; the grid and tiles keep their previous
        // content.
        DataTable daily = LoadData();
        if (daily == null)
        {
            return;
        }

        int present = 0, wfh = 0, bypassed = 0, leave = 0, absent = 0, off = 0;
        foreach (DataRow row in daily.Rows)
        {
            // Counted separately from the status switch, so a bypassed Present day adds to both
            // tiles; a null count is treated as none.
            if (row["BypassedPunches"] != DBNull.Value && Convert.ToInt32(row["BypassedPunches"], CultureInfo.InvariantCulture) > 0)
            {
                bypassed++;
            }
            // Other statuses, such as "Half Day" or "Not Processed", add to no tile but still
            // appear in the grid when no filter is set.
            switch (Convert.ToString(row["Status"]))
            {
                case "Present":
                    present++;
                    break;
                case "WFH":
                case "WFH - no punch":
                    wfh++;
                    break;
                case "Leave":
                    leave++;
                    break;
                case "Absent":
                    absent++;
                    break;
                case "Weekly Off":
                case "Holiday":
                    off++;
                    break;
            }
        }

        SetTile(lnkPresent, present, "Present days", "Present");
        SetTile(lnkWfh, wfh, "WFH days", "WFH");
        SetTile(lnkBypassed, bypassed, "Bypassed days", "Bypassed");
        SetTile(lnkLeave, leave, "Leave days", "Leave");
        SetTile(lnkAbsent, absent, "Absent days", "Absent");
        // The tile's filter value "Weekly Off" covers holidays as well, matching the filter case
        // below.
        SetTile(lnkOff, off, "Weekly Off / Holiday", "Weekly Off");
        divTiles.Visible = true;

        // Every branch assigns RowFilter, so no earlier filter lingers on the table's default
        // view.
        DataView view = daily.DefaultView;
        switch (StatusFilter)
        {
            case "WFH":  // WFH and WFH - no punch form one group
                view.RowFilter = "Status IN ('WFH', 'WFH - no punch')";
                break;
            case "Weekly Off":
                view.RowFilter = "Status IN ('Weekly Off', 'Holiday')";
                break;
            case "Bypassed":
                view.RowFilter = "BypassedPunches > 0";
                break;
            case "":
                view.RowFilter = "";
                break;
            default:
                // Single quotes are doubled so the value stays one literal in the DataView
                // expression: "Absent" gives Status = 'Absent'.
                view.RowFilter = "Status = '" + StatusFilter.Replace("'", "''") + "'";
                break;
        }
        grdDaily.DataSource = view;
        grdDaily.DataBind();
    }

    private void SetTile(LinkButton tile, int count, string caption, string status)
    {
        // Text is rendered as HTML, so only the number and the encoded caption go into the markup.
        tile.Text = "<b>" + count.ToString(CultureInfo.InvariantCulture) + "</b><span>"
                  + System.Web.HttpUtility.HtmlEncode(caption) + "</span>";
        // The tile whose status equals the active filter gets the "on" class.
        tile.CssClass = StatusFilter == status ? "on" : "";
    }

    protected void grdDaily_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType != DataControlRowType.DataRow)
        {
            return;
        }
        // Matches the rendered cell text; Weekly Off, Holiday and any other text fall to the
        // default "st-off".
        TableCell cell = e.Row.Cells[StatusColumn];
        string css;
        switch (cell.Text)
        {
            case "Present":
                css = "st-ok";
                break;
            case "WFH":
            case "WFH - no punch":
                css = "st-wfh";
                break;
            case "Leave":
            case "Half Day":
                css = "st-warn";
                break;
            case "Absent":
            case "Not Processed":
                css = "st-bad";
                break;
            default:
                css = "st-off";
                break;
        }
        cell.CssClass = css;
    }

    protected void grdDaily_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName != "Rec")
        {
            return;
        }

        int rowIndex;
        // The argument is the row's index on the grid; a value that does not parse or lies outside
        // the DataKeys range is ignored silently.
        if (!int.TryParse(Convert.ToString(e.CommandArgument), NumberStyles.Integer, CultureInfo.InvariantCulture, out rowIndex)
            || rowIndex < 0 || rowIndex >= grdDaily.DataKeys.Count)
        {
            return;
        }

        // Reads the EmployeeCode and AttendanceDate data keys of the clicked row.
        string employeeCode = Convert.ToString(grdDaily.DataKeys[rowIndex].Values["EmployeeCode"]);
        DateTime day = Convert.ToDateTime(grdDaily.DataKeys[rowIndex].Values["AttendanceDate"], CultureInfo.InvariantCulture);
        ShowRecord(employeeCode, day);
    }

    // One employee on one day: the status and the punches.
    private void ShowRecord(string code, DateTime day)
    {
        try
        {
            // The daily procedure is run with From and To set to the same day and an empty work
            // mode; only its first row is used.
            Hashtable dayParameters = new Hashtable();
            dayParameters.Add("@FromDate", day);
            dayParameters.Add("@ToDate", day);
            dayParameters.Add("@EmployeeCode", code);
            dayParameters.Add("@WorkMode", "");
            DataSet dsDay = GetReports.GetDataSet("Proc_TA_RptZohoDetailedAttendanceDaily", dayParameters);
            if (dsDay.Tables.Count == 0 || dsDay.Tables[0].Rows.Count == 0)
            {
                // No row leaves the panel hidden without a message.
                return;
            }
            DataRow r = dsDay.Tables[0].Rows[0];

            Hashtable bypassParameters = new Hashtable();
            bypassParameters.Add("@FromDate", day);
            bypassParameters.Add("@ToDate", day);
            bypassParameters.Add("@EmployeeId", code);
            // A second query lists that day's punches for the employee.
            DataSet dsBypass = GetReports.GetDataSet("Proc_TA_RptZohoWorkModeBypass", bypassParameters);

            StringBuilder html = new StringBuilder();
            html.Append("<dl>");
            Row(html, "Name", Convert.ToString(r["Employee"]));
            Row(html, "Employee ID", Convert.ToString(r["EmployeeCode"]));
            Row(html, "Zoho ID", Convert.ToString(r["ZohoEmployeeId"]));
            // A null AddedOn becomes an empty string, which Row shows as "-".
            Row(html, "Added on", r["AddedOn"] == DBNull.Value ? "" : Convert.ToDateTime(r["AddedOn"], CultureInfo.InvariantCulture).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture));
            html.Append("</dl><h4>").Append(System.Web.HttpUtility.HtmlEncode(day.ToString("dd-MMM-yyyy dddd", CultureInfo.InvariantCulture))).Append("</h4><dl>");
            Row(html, "Status", Convert.ToString(r["Status"]));
            Row(html, "Expected mode", Convert.ToString(r["ExpectedMode"]));
            if (dsBypass.Tables.Count > 0)
            {
                foreach (DataRow b in dsBypass.Tables[0].Rows)
                {
                    // A PunchType value X gives the label "X punch" and a value of time, location
                    // and source joined by " | ".
                    Row(html, Convert.ToString(b["PunchType"]) + " punch",
                        Convert.ToDateTime(b["DateTime"], CultureInfo.InvariantCulture).ToString("hh:mm tt", CultureInfo.InvariantCulture)
                        + " | " + Convert.ToString(b["ActualLocation"]) + " | " + Convert.ToString(b["PunchSource"]));
                }
            }
            Row(html, "WFH request", Convert.ToString(r["WfhRequestStatus"]));
            Row(html, "Zoho leave", Convert.ToString(r["ZohoLeave"]));
            Row(html, "Regularized", Convert.ToString(r["Regularized"]));
            Row(html, "Remark", Convert.ToString(r["Remark"]));
            html.Append("</dl>");

            // Every label and value has already been HTML-encoded by Row.
            litRecord.Text = html.ToString();
            pnlRecord.Visible = true;
        }
        catch (Exception)
        {
            // Any failure in either query or in a conversion only shows an alert; the panel stays
            // as it was.
            Alert("The employee record could not be loaded. Check that 2026-10-28_ZohoDetailedAttendanceDaily.sql has been run.");
        }
    }

    private static void Row(StringBuilder html, string label, string value)
    {
        // Null or empty values are shown as "-".
        html.Append("<dt>").Append(System.Web.HttpUtility.HtmlEncode(label)).Append("</dt><dd>")
            .Append(string.IsNullOrEmpty(value) ? "-" : System.Web.HttpUtility.HtmlEncode(value)).Append("</dd>");
    }

    protected void btnExport_Click(object sender, EventArgs e)
    {
        // Exports every row for the form's filters; the tile filter is not applied.
        DataTable daily = LoadData();
        if (daily == null)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();
        // A comma follows every field, including the last, so each line ends with an empty extra
        // column.
        foreach (DataColumn col in daily.Columns)
        {
            sb.Append(Csv(col.ColumnName)).Append(',');
        }
        sb.AppendLine();
        foreach (DataRow row in daily.Rows)
        {
            foreach (object v in row.ItemArray)
            {
                // The invariant culture keeps numbers and dates independent of the server's
                // locale.
                sb.Append(Csv(Convert.ToString(v, CultureInfo.InvariantCulture))).Append(',');
            }
            sb.AppendLine();
        }

        // Clear drops the page output already buffered, and End stops processing so no page HTML
        // follows the CSV.
        Response.Clear();
        Response.ContentType = "text/csv";
        Response.AddHeader("Content-Disposition", "attachment; filename=DetailedAttendanceZohoDaily.csv");
        Response.Write(sb.ToString());
        Response.End();
    }

    // Returns null (with a message) when the form is not complete or the report fails.
    private DataTable LoadData()
    {
        DateTime from;
        // Only the exact yyyy-MM-dd form is accepted.
        if (!DateTime.TryParseExact(txtFromDate.Text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out from))
        {
            Alert("Select a valid From date.");
            return null;
        }
        DateTime to;
        if (!DateTime.TryParseExact(txtToDate.Text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out to))
        {
            Alert("Select a valid To date.");
            return null;
        }
        if (to < from)
        {
            Alert("The From date must not be after the To date.");
            return null;
        }
        // Up to 92 days after From are allowed, so the report can span 93 calendar days.
        if (to > from.AddDays(92))
        {
            Alert("Select a date range of at most 92 days.");
            return null;
        }

        Hashtable ht = new Hashtable();
        ht.Add("@FromDate", from);
        ht.Add("@ToDate", to);
        ht.Add("@EmployeeCode", txtEmployeeCode.Text.Trim());
        ht.Add("@WorkMode", ddlMode.SelectedValue);

        try
        {
            DataSet ds = GetReports.GetDataSet("Proc_TA_RptZohoDetailedAttendanceDaily", ht);
            // A result with no table gives an empty table, so the tiles show zeros instead of an
            // alert.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }
        catch (Exception)
        {
            Alert("The report could not be loaded. Run the Zoho report scripts 2026-10-12 to 2026-10-28 on this database.");
            return null;
        }
    }

    private static string Csv(string value)
    {
        // A value starting with = + - @ would run as a formula in Excel, so it is prefixed.
        if (!string.IsNullOrEmpty(value) && "=+-@".IndexOf(value[0]) >= 0)
        {
            value = "'" + value;
        }
        // Embedded quotes are doubled and null becomes empty: =1+2 becomes "'=1+2", and a negative
        // number such as -5 is prefixed too.
        return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
    }
}
