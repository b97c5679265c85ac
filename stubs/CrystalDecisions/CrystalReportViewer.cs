// Stand-in for the Crystal Reports web viewer (CrystalDecisions.Web.CrystalReportViewer): renders
// the ReportDocument set as its ReportSource: the "Header" table's lines, report name and dates,
// then every other table of the report's data set as an HTML table.
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Web
{
    public class CrystalReportViewer : WebControl
    {
        public object ReportSource { get; set; }

        /// <summary>
        /// Unlike the Crystal viewer, this stub draws no toolbar, paging or export buttons, and the
        /// loaded layout file plays no part in what it writes.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            ReportDocument report = ReportSource as ReportDocument;
            if (report == null || report.DataSource == null)
            {
                return;
            }
            writer.Write("<div id=\"" + ClientID + "\" class=\"report\">");
            foreach (DataTable table in report.DataSource.Tables)
            {
                if (table.TableName == "Header")
                {
                    foreach (DataRow row in table.Rows)
                    {
                        foreach (string column in new string[] { "Hdr1", "Hdr2", "Address1", "Address2" })
                        {
                            if (Convert.ToString(row[column]) != "")
                            {
                                writer.Write("<div class=\"report-header\">" + HttpUtility.HtmlEncode(Convert.ToString(row[column])) + "</div>");
                            }
                        }
                        writer.Write("<h2 class=\"report-name\">" + HttpUtility.HtmlEncode(Convert.ToString(row["ReportName"])) + "</h2>");
                        writer.Write("<div class=\"report-dates\">" + HttpUtility.HtmlEncode(Convert.ToString(row["FromDate"])) + " - " + HttpUtility.HtmlEncode(Convert.ToString(row["ToDate"])) + "</div>");
                    }
                    continue;
                }
                writer.Write("<table class=\"grid\" data-table=\"" + HttpUtility.HtmlAttributeEncode(table.TableName) + "\"><tr>");
                foreach (DataColumn column in table.Columns)
                {
                    writer.Write("<th>" + HttpUtility.HtmlEncode(column.ColumnName) + "</th>");
                }
                writer.Write("</tr>");
                foreach (DataRow row in table.Rows)
                {
                    writer.Write("<tr>");
                    foreach (object value in row.ItemArray)
                    {
                        writer.Write("<td>" + HttpUtility.HtmlEncode(Convert.ToString(value)) + "</td>");
                    }
                    writer.Write("</tr>");
                }
                writer.Write("</table>");
            }
            writer.Write("</div>");
        }
    }
}
