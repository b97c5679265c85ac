/*
 * Shows and exports a consolidated attendance report, and only members of the SuperAdmin group can
 * open the page. Both buttons call LoadData, which validates a yyyy-MM-dd date range and runs the
 * report stored procedure with that range and an optional employee code. LoadData sets a message
 * and returns null when anything fails. View binds the rows to the grid and counts bypassed,
 * WFH-request and leave rows, while Export writes the same rows as a quoted CSV download.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Text;
using System.Web.UI.WebControls;
using BusinessAccessLayer;

public partial class Reports_TA_UI_Report_ZohoConsolidatedAttendance : Base.BasePage
{
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        // Any other group, compared case-insensitively, gets status 403 and an ended response.
        if (!string.Equals(Convert.ToString(Session["UserGroupName"]), "SuperAdmin",
            StringComparison.OrdinalIgnoreCase))
        {
            Response.StatusCode = 403;
            Response.End();
            return;
        }

        if (!IsPostBack)
        {
            DateTime today = DateTime.Today;
            // The default range runs from the first of this month to today, in the same yyyy-MM-dd
            // form that LoadData parses.
            txtFromDate.Text = new DateTime(today.Year, today.Month, 1)
                .ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            txtToDate.Text = today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }
    }

    protected void btnView_Click(object sender, EventArgs e)
    {
        DataTable table = LoadData();
        if (table == null) return;

        grdAttendance.DataSource = table;
        grdAttendance.DataBind();

        int bypassed = 0;
        int leave = 0;
        int wfh = 0;
        foreach (DataRow row in table.Rows)
        {
            // Each row counts toward every total it matches, so one employee-day can appear in
            // several totals.
            if (Convert.ToString(row["Remark"]) == "WFO/WFH Rule Bypassed") bypassed++;
            if (!string.IsNullOrEmpty(Convert.ToString(row["ZohoLeave"]))) leave++;
            if (!string.IsNullOrEmpty(Convert.ToString(row["WfhRequestStatus"]))) wfh++;
        }
        lblSummary.Text = table.Rows.Count.ToString(CultureInfo.InvariantCulture) +
            " employee-days; " +
            bypassed.ToString(CultureInfo.InvariantCulture) +
            " with WFO/WFH rule bypassed; " +
            wfh.ToString(CultureInfo.InvariantCulture) +
            " with a WFH request; " +
            leave.ToString(CultureInfo.InvariantCulture) +
            " on Zoho leave.";
    }

    protected void btnExport_Click(object sender, EventArgs e)
    {
        DataTable table = LoadData();
        if (table == null) return;

        StringBuilder csv = new StringBuilder();
        foreach (DataColumn column in table.Columns)
        {
            csv.Append(Csv(column.ColumnName)).Append(',');
        }
        csv.AppendLine();

        foreach (DataRow row in table.Rows)
        {
            foreach (object value in row.ItemArray)
            {
                // The invariant culture keeps numbers and dates in one format whatever the
                // server's culture is.
                csv.Append(Csv(Convert.ToString(value, CultureInfo.InvariantCulture))).Append(',');
            }
            csv.AppendLine();
        }

        Response.Clear();
        Response.ContentType = "text/csv";
        Response.AddHeader("Content-Disposition", "attachment; filename=ZohoConsolidatedAttendance.csv");
        Response.Write(csv.ToString());
        // Ending the response keeps the page markup from being appended after the CSV.
        Response.End();
    }

    private DataTable LoadData()
    {
        DateTime from;
        DateTime to;
        // Both dates must match yyyy-MM-dd exactly, To must not be before From, and the two may be
        // at most 366 days apart. From plus 366 days is the last To accepted; one day more is
        // rejected.
        if (!DateTime.TryParseExact(txtFromDate.Text, "yyyy-MM-dd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out from) ||
            !DateTime.TryParseExact(txtToDate.Text, "yyyy-MM-dd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out to) ||
            to < from || to > from.AddDays(366))
        {
            lblMessage.Text = "Enter a valid date range of up to one year.";
            return null;
        }

        Hashtable hashtable = new Hashtable();
        hashtable.Add("@FromDate", from);
        hashtable.Add("@ToDate", to);
        // A blank employee code is passed as an empty string, not as null.
        hashtable.Add("@EmployeeCode", txtEmployeeCode.Text.Trim());

        try
        {
            DataSet dataSet = GetReports.GetDataSet("Proc_TA_RptZohoConsolidatedAttendance", hashtable);
            lblMessage.Text = "";
            // A procedure that returns no result set yields an empty table, so the grid and the
            // CSV show no rows instead of failing.
            return dataSet.Tables.Count > 0 ? dataSet.Tables[0] : new DataTable();
        }
        catch (Exception)
        {
            lblMessage.Text = "The report could not be loaded. Check the Zoho report database migrations (2026-10-12 to 2026-10-20).";
            return null;
        }
    }

    /// <summary>
    /// Quotes one CSV field. Values starting with =, +, - or @ get a leading apostrophe, embedded
    /// quotes are doubled and null becomes empty. Example: -5 becomes "'-5", and a"b becomes
    /// "a""b".
    /// </summary>
    private static string Csv(string value)
    {
        if (!string.IsNullOrEmpty(value) && "=+-@".IndexOf(value[0]) >= 0)
        {
            // Prefix a quote so spreadsheets treat the value as text, not a formula.
            value = "'" + value;
        }
        return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
    }
}
