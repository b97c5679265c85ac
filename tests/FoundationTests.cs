/*
 * Covers sign-in and the Zoho work-mode bypass report. Every test gets a browser from Site, so
 * each case starts with its own cookie jar. Run signs in as admin, loads the bypass page and posts
 * the date range and employee filter with the named button, so a view and an export go through the
 * same form. Results are read from labels by element id, from table cells in the HTML, and from
 * the CSV body and its headers.
 */
using System.Net;
using Xunit;

namespace Tests;

public class SignInTests
{
    [Fact]
    public void AdminGetsInAndAWrongPasswordOrABlankFieldIsRefused()
    {
        Browser admin = Site.Admin();
        // A successful admin sign-in lands on the reports landing page, whose HTML links to the
        // bypass report.
        Assert.Equal("/Reports/ReportsLandingPage.aspx", admin.Path);
        Assert.Contains("TA_UI_Report_ZohoWorkModeBypass.aspx", admin.Html);

        // A wrong password leaves the browser on Login.aspx with a message. A blank password gives
        // a different message.
        Browser wrong = Site.SignIn("admin", "wrong");
        Assert.Equal("/Login.aspx", wrong.Path);
        Assert.Equal("The user name or the password is not correct.", wrong.Text("lblMessage"));
        Assert.Equal("Enter the user name and the password.", Site.SignIn("admin", "").Text("lblMessage"));

        // Nobody was signed in: a report page sends the request to the sign-in page.
        Assert.Equal("/Login.aspx", wrong.Get("Reports/TA_UI_Report_ZohoWorkModeBypass.aspx").Path);
    }
}

public class ZohoWorkModeBypassTests
{
    const string Page = "Reports/TA_UI_Report_ZohoWorkModeBypass.aspx";
    const string P = "ctl00$BodyContentPH$";

    /// <summary>
    /// Unlike the Audit Trail page, this page takes its dates as yyyy-MM-dd.
    /// </summary>
    static Browser Run(string from, string to, string employee, string button)
    {
        Browser browser = Site.Admin().Get(Page);
        return browser.Post(new() { [P + "txtFromDate"] = from, [P + "txtToDate"] = to, [P + "txtEmployeeId"] = employee }, P + button);
    }

    [Fact]
    public void ViewShowsThePunchesAndTheFourCounts()
    {
        // Over these two days the summary gives four counts. The ZX999 row is a punch with a Zoho
        // ID that belongs to no employee, so it shows as not mapped.
        Browser view = Run("2026-01-05", "2026-01-06", "", "btnView");
        Assert.Equal("4 collected punch rows; 2 bypasses; 1 unmapped employees; 2 punches without a Zoho entry ID.",
            view.Text("ctl00_BodyContentPH_lblSummary"));
        Assert.Contains("<td>ZX999</td><td>IN</td>", view.Html);
        Assert.Contains("<td>Employee not mapped</td>", view.Html);
        Assert.DoesNotContain("E-5", view.Html);
    }

    [Fact]
    public void TheEmployeeFilterTakesTheEmployeeIdOrTheZohoId()
    {
        // The same filter box matches T101 as an employee code and ZT102 as a Zoho ID, and the
        // spaces around ZT102 must not stop the match.
        Assert.StartsWith("2 collected punch rows; 1 bypasses;", Run("2026-01-05", "2026-01-06", "T101", "btnView").Text("ctl00_BodyContentPH_lblSummary"));
        Assert.StartsWith("1 collected punch rows; 1 bypasses;", Run("2026-01-05", "2026-01-06", " ZT102 ", "btnView").Text("ctl00_BodyContentPH_lblSummary"));
    }

    [Fact]
    public void ExportWritesTheCsvWithQuotingAndFormulaPrefix()
    {
        Browser export = Run("2026-01-05", "2026-01-06", "", "btnExport");
        Assert.Equal("text/csv", export.Response.Content.Headers.ContentType.MediaType);
        Assert.Contains("filename=ZohoWorkModeBypass.csv", string.Join(";", export.Response.Content.Headers.GetValues("Content-Disposition")));
        // Splitting on '\n' and trimming removes any '\r' and blank lines. That leaves five lines:
        // the header plus the four punch rows the view counts.
        string[] lines = export.Html.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Assert.Equal(5, lines.Length);
        Assert.Equal("\"EmployeeCode\",\"Employee\",\"ZohoEmployeeId\",\"PunchType\",\"DateTime\",\"ActualLocation\",\"PunchSource\",\"Status\",\"ZohoEntryId\",", lines[0]);
        // A value starting with '=' is written with a leading apostrophe, so a spreadsheet shows
        // it as text rather than a formula.
        Assert.EndsWith(",\"Mobile\",\"WFO/WFH Rule Bypassed\",\"'=cmd\",", lines[2]);
        // Quotes inside a value are doubled, and every value is quoted, so its comma stays inside
        // one cell.
        Assert.Contains(",\"Pune, \"\"HQ\"\"\",", lines[3]);
        // The unmapped punch has empty code and name columns.
        Assert.StartsWith("\"\",\"\",\"ZX999\",", lines[4]);
    }

    [Fact]
    public void AnInvalidRangeIsRefusedWithItsMessage()
    {
        // The refused ranges are: a to date before the from date; 2024-01-01 to 2025-01-02, which
        // is 367 days across a leap year; and a from date not in yyyy-MM-dd.
        foreach (var (from, to) in new[] { ("2026-01-06", "2026-01-05"), ("2024-01-01", "2025-01-02"), ("05/01/2026", "2026-01-06") })
        {
            Browser view = Run(from, to, "", "btnView");
            Assert.Equal("Enter a valid date range of up to one year.", view.Text("ctl00_BodyContentPH_lblMessage"));
            // The summary stays empty because nothing was run.
            Assert.Equal("", view.Text("ctl00_BodyContentPH_lblSummary"));
        }
        // 366 days after the start still fits.
        Assert.Equal("", Run("2024-01-01", "2025-01-01", "", "btnView").Text("ctl00_BodyContentPH_lblMessage"));
    }

    [Fact]
    public void AnotherGroupGets403()
    {
        // Unlike the Audit Trail page, this page answers another group with a 403 status instead
        // of a redirect.
        Browser employee = Site.SignIn("employee", "Employee@123");
        Assert.Equal("/Reports/ReportsLandingPage.aspx", employee.Path);
        Assert.Equal(HttpStatusCode.Forbidden, employee.Get(Page).Response.StatusCode);
    }
}
