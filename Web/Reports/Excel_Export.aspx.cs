/*
 * Renders a report DataSet kept in session as an HTML table that Excel can open, and sends it as a
 * file download. With no DataSet or no tables, it redirects to the landing page instead.
 */
using System;
using System.Data;
using System.Text;
using System.Web;

/// <summary>
/// Writes the first table of Session["Export_ExcelData"] (a report page's export) as an Excel
/// download, titled with the report name and dates of the query string.
/// </summary>
public partial class Reports_Excel_Export : Base.BasePage
{
    protected override void Page_Load(object sender, EventArgs e)
    {
        base.Page_Load(sender, e);
        DataSet dsExport = Session["Export_ExcelData"] as DataSet;
        // Without this check, Tables[0] below would throw on an empty DataSet.
        if (dsExport == null || dsExport.Tables.Count == 0)
        {
            Response.Redirect("ReportsLandingPage.aspx");
            return;
        }
        DataTable dtExport = dsExport.Tables[0];
        string strReportName = Convert.ToString(Request.QueryString["ReportName"]);
        StringBuilder sbExcel = new StringBuilder();
        // The utf-8 meta tag and the response encoding set below keep non-ASCII text intact in
        // Excel.
        sbExcel.Append("<html><head><meta http-equiv='Content-Type' content='text/html; charset=utf-8' /></head><body><table border='1'>");
        // The title spans every column, e.g. five columns give colspan='5'. All text is
        // HTML-encoded so markup in the data cannot break the table.
        sbExcel.Append("<tr><th colspan='" + dtExport.Columns.Count + "'>" + HttpUtility.HtmlEncode(strReportName + " : " + Convert.ToString(Request.QueryString["FrmDate"]) + " - " + Convert.ToString(Request.QueryString["toDate"])) + "</th></tr><tr>");
        foreach (DataColumn dc in dtExport.Columns)
        {
            sbExcel.Append("<th>" + HttpUtility.HtmlEncode(dc.ColumnName) + "</th>");
        }
        sbExcel.Append("</tr>");
        foreach (DataRow dr in dtExport.Rows)
        {
            sbExcel.Append("<tr>");
            foreach (DataColumn dc in dtExport.Columns)
            {
                sbExcel.Append("<td>" + HttpUtility.HtmlEncode(Convert.ToString(dr[dc])) + "</td>");
            }
            sbExcel.Append("</tr>");
        }
        sbExcel.Append("</table></body></html>");
        Response.Clear();
        Response.ContentType = "application/vnd.ms-excel";
        Response.ContentEncoding = Encoding.UTF8;
        // Spaces are dropped, so "Detail Attendance" becomes DetailAttendance.xls.
        Response.AddHeader("content-disposition", "attachment; filename=" + strReportName.Replace(" ", "") + ".xls");
        Response.Write(sbExcel.ToString());
        // Ends the response so nothing is written after the table.
        Response.End();
    }
}
