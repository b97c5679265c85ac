public partial class Reports_TA_UI_Report_ZohoWorkModeBypass : Base.BasePage, System.Web.SessionState.IRequiresSessionState
{
    /// <summary>
    /// Runs the base page load first. It then refuses the request with 403 unless the session's
    /// user group is SuperAdmin, compared case-insensitively; a missing session value converts to
    /// an empty string and is refused too.
    /// </summary>
    protected override void Page_Load(object sender, System.EventArgs e)
    {
        base.Page_Load(sender, e);
        if (!string.Equals(System.Convert.ToString(Session["UserGroupName"]), "SuperAdmin", System.StringComparison.OrdinalIgnoreCase))
        {
            Response.StatusCode = 403; // Forbidden
            Response.End();
            return;
        }

        if (!IsPostBack)
        {
            // On first load only, the range defaults to seven days ago through today, in the same
            // yyyy-MM-dd format that LoadData parses; postbacks keep what the user typed.
            txtFromDate.Text = System.DateTime.Today.AddDays(-7).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
            txtToDate.Text = System.DateTime.Today.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    protected void btnView_Click(object sender, System.EventArgs e)
    {
        // LoadData returns null after setting its own message, so the grid and summary keep their
        // previous contents.
        System.Data.DataTable dt = LoadData();
        if (dt == null)
        {
            return;
        }

        grdPunches.DataSource = dt;
        grdPunches.DataBind();

        int bypasses = 0;
        int unmapped = 0;
        int noEntry = 0;
        // Rows are counted by exact status text; a row can add to the bypass or unmapped count and
        // also to the no-entry count, which matches IDs starting with "SYN-" case-sensitively.
        foreach (System.Data.DataRow row in dt.Rows)
        {
            string status = System.Convert.ToString(row["Status"]);
            if (status == "WFO/WFH Rule Bypassed") bypasses++;
            if (status == "Employee not mapped") unmapped++;
            if (System.Convert.ToString(row["ZohoEntryId"]).StartsWith("SYN-", System.StringComparison.Ordinal)) noEntry++;
        }
        lblSummary.Text = dt.Rows.Count + " collected punch rows; " + bypasses + " bypasses; " +
            unmapped + " unmapped employees; " + noEntry + " punches without a Zoho entry ID.";
    }

    protected void btnExport_Click(object sender, System.EventArgs e)
    {
        System.Data.DataTable dt = LoadData();
        if (dt == null)
        {
            return;
        }

        // Every field, header names included, goes through Csv and is followed by a comma, with
        // one line per row.
        System.Text.StringBuilder csv = new System.Text.StringBuilder();
        foreach (System.Data.DataColumn column in dt.Columns)
        {
            csv.Append(Csv(column.ColumnName)).Append(',');
        }
        csv.AppendLine();
        foreach (System.Data.DataRow row in dt.Rows)
        {
            foreach (object value in row.ItemArray)
            {
                // The invariant culture keeps dates and numbers independent of the server locale.
                csv.Append(Csv(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture))).Append(',');
            }
            csv.AppendLine();
        }

        // Clearing drops any markup buffered so far, and ending the response keeps page HTML out
        // of the file.
        Response.Clear();
        Response.ContentType = "text/csv";
        Response.AddHeader("Content-Disposition", "attachment; filename=ZohoWorkModeBypass.csv");
        Response.Write(csv.ToString());
        Response.End();
    }

    private System.Data.DataTable LoadData()
    {
        System.DateTime from;
        System.DateTime to;
        // Both dates must be exact yyyy-MM-dd, and the end date must fall between the start date
        // and the start date plus 366 days.
        if (!System.DateTime.TryParseExact(txtFromDate.Text, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out from) ||
            !System.DateTime.TryParseExact(txtToDate.Text, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.None, out to) || to < from || to > from.AddDays(366))
        {
            lblMessage.Text = "Enter a valid date range of up to one year.";
            return null;
        }

        System.Collections.Hashtable parameters = new System.Collections.Hashtable();
        parameters.Add("@FromDate", from);
        parameters.Add("@ToDate", to);
        parameters.Add("@EmployeeId", txtEmployeeId.Text.Trim());

        try
        {
            System.Data.DataSet ds = GetReports.GetDataSet("Proc_TA_RptZohoWorkModeBypass", parameters);
            lblMessage.Text = "";
            // A result with no tables becomes an empty table, so callers bind and count zero rows.
            return ds.Tables.Count > 0 ? ds.Tables[0] : new System.Data.DataTable();
        }
        catch (System.Exception)
        {
            lblMessage.Text = "The report could not be loaded. Check the ZOHO report database migration.";
            return null;
        }
    }

    private static string Csv(string value)
    {
        // A leading apostrophe before =, +, - or @ makes spreadsheets show the value as text
        // rather than evaluate it.
        if (!string.IsNullOrEmpty(value) && "=+-@".IndexOf(value[0]) >= 0)
        {
            value = "'" + value;
        }
        // Quoting every field and doubling inner quotes keeps commas and line breaks inside one
        // field; null becomes an empty quoted field.
        return "\"" + (value ?? "").Replace("\"", "\"\"") + "\"";
    }
}
