/*
 * Tests two admin report pages, a daily detailed attendance report and a consolidated report. Each
 * test signs in as admin, opens the page and posts the form fields with a named button, then
 * checks the returned HTML, CSV or label text. A Browser keeps the page it last received, so later
 * PostBack or Post calls on the same instance act on that page and update its Html. Tile counts
 * and grid rows are read from the HTML with regular expressions. Date rules differ: the daily page
 * allows at most 92 days and reports errors in alert scripts, while the consolidated page allows
 * up to a year and reports errors in a label.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests;

public class ZohoDetailedAttendanceDailyTests
{
    const string Page = "Reports/TA_UI_Report_DetailAttendanceZoho.aspx";
    /// <summary>
    /// P is the prefix of posted field names, while rendered element ids use the underscore form
    /// "ctl00_BodyContentPH_".
    /// </summary>
    const string P = "ctl00$BodyContentPH$";

    /// <summary>
    /// The page is fetched before the post, so the post is made from that loaded page. An empty
    /// mode shows every day, while "WFH" keeps only the days of an approved WFH request.
    /// </summary>
    static Browser Run(string from, string to, string employee, string button, string mode = "")
    {
        Browser browser = Site.Admin().Get(Page);
        return browser.Post(new() { [P + "txtFromDate"] = from, [P + "txtToDate"] = to, [P + "txtEmployeeCode"] = employee, [P + "ddlMode"] = mode }, P + button);
    }

    // A tile and a grid's Record button run __doPostBack(target, argument): no button's name is
    // posted, so the name given to Post is one no control has.
    static Browser PostBack(Browser browser, string target, string argument = "") =>
        browser.Post(new() { ["__EVENTTARGET"] = P + target, ["__EVENTARGUMENT"] = argument }, "__noButton");

    // The counts of the six tiles, in page order.
    static string Tiles(Browser browser) => string.Join(" ",
        new[] { "lnkPresent", "lnkWfh", "lnkBypassed", "lnkLeave", "lnkAbsent", "lnkOff" }
            .Select(t => Regex.Match(browser.Html, "id=\"ctl00_BodyContentPH_" + t + "\"[^>]*><b>(\\d+)</b>").Groups[1].Value));

    /// <summary>
    /// Counts only cells whose whole text is the code, so each grid row adds one; the record view's
    /// dd cells never match.
    /// </summary>
    static int Rows(Browser browser, string employee) => Regex.Matches(browser.Html, "<td>" + employee + "</td>").Count;

    [Fact]
    public void TilesCountTheDaysAndATileFiltersTheGridUntilClickedAgain()
    {
        // 3 Feb is WFH and bypassed, so it adds to both tiles; 4 Feb is WFH with no punch.
        Browser view = Run("2026-02-02", "2026-02-06", "T301", "btnView");
        // In tile order: Present 1, WFH 2, Bypassed 1, Leave 1, Absent 0, Off 1. That totals 6
        // across 5 rows because one day counts twice.
        Assert.Equal("1 2 1 1 0 1", Tiles(view));
        Assert.Equal(5, Rows(view, "T301"));
        Assert.Contains("<td class=\"st-wfh\">WFH - no punch</td>", view.Html);
        Assert.Contains("<td class=\"st-off\">Weekly Off</td>", view.Html);

        // Clicking a tile cuts the grid to that tile's 2 days and marks it "on"; the regex accepts
        // either attribute order.
        PostBack(view, "lnkWfh");
        Assert.Equal(2, Rows(view, "T301"));
        Assert.Matches("class=\"on\"[^>]*id=\"ctl00_BodyContentPH_lnkWfh\"|id=\"ctl00_BodyContentPH_lnkWfh\"[^>]*class=\"on\"", view.Html);
        // The tiles still count the whole range, not the filtered grid.
        Assert.Equal("1 2 1 1 0 1", Tiles(view));
        // A second click on the same tile clears the filter and the mark.
        PostBack(view, "lnkWfh");
        Assert.Equal(5, Rows(view, "T301"));
        Assert.DoesNotContain("class=\"on\"", view.Html);

        // The expected work mode filter keeps the days of an approved WFH request.
        Assert.Equal("0 2 1 0 0 0", Tiles(Run("2026-02-02", "2026-02-06", "T301", "btnView", "WFH")));
    }

    [Fact]
    public void TheRecordOfAnEmployeeDayListsItsPunches()
    {
        Browser view = Run("2026-02-02", "2026-02-06", "T301", "btnView");
        // The record command for row 1 opens 3 Feb, the second day of the range.
        PostBack(view, "grdDaily", "Rec$1");
        // Singleline lets the match span line breaks, taking everything from the first <dl> to the
        // last </dl>.
        string record = Regex.Match(view.Html, "<dl>.*</dl>", RegexOptions.Singleline).Value;
        Assert.Contains("<dt>Name</dt><dd>Tara Iyer</dd><dt>Employee ID</dt><dd>T301</dd><dt>Zoho ID</dt><dd>ZT301</dd><dt>Added on</dt><dd>15-Jan-2026</dd>", record);
        Assert.Contains("<h4>03-Feb-2026 Tuesday</h4>", record);
        Assert.Contains("<dt>Status</dt><dd>WFH</dd><dt>Expected mode</dt><dd>WFH</dd><dt>IN punch</dt><dd>09:40 AM | Office | Mobile</dd>" +
            "<dt>WFH request</dt><dd>Approved</dd><dt>Zoho leave</dt><dd>-</dd><dt>Regularized</dt><dd>No</dd><dt>Remark</dt><dd>WFO/WFH Rule Bypassed</dd>", record);

        // Posting the close button with no fields hides the record.
        view.Post(new(), P + "btnClose");
        Assert.DoesNotContain("<dl>", view.Html);
    }

    [Fact]
    public void ExportWritesEveryDayWithItsDerivedStatus()
    {
        // The employee box is given the Zoho ID form here rather than an employee code.
        Browser export = Run("2026-02-02", "2026-02-06", "ZT302", "btnExport");
        Assert.Equal("text/csv", export.Response.Content.Headers.ContentType.MediaType);
        Assert.Contains("filename=DetailedAttendanceZohoDaily.csv", string.Join(";", export.Response.Content.Headers.GetValues("Content-Disposition")));
        // Blank and trimmed lines are dropped, so a trailing newline or carriage return adds no
        // line; 6 lines means the header plus 5 days.
        string[] lines = export.Html.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Assert.Equal(6, lines.Length);
        // StartsWith with a trailing comma allows more header columns after Remark.
        Assert.StartsWith("\"EmployeeCode\",\"Employee\",\"ZohoEmployeeId\",\"AddedOn\",\"AttendanceDate\",\"ExpectedMode\",\"InTime\",\"OutTime\",\"WorkHours\",\"Status\",\"BypassedPunches\",\"WfhRequestStatus\",\"ZohoLeave\",\"Regularized\",\"Remark\",", lines[0]);
        // A bypassed, regularised punch; a half-day leave; a rejected WFH request; a holiday; an
        // unprocessed day whose leave is still pending.
        Assert.Contains("\"Present\",\"1\",\"\",\"\",\"Yes\",\"WFO/WFH Rule Bypassed\",", lines[1]);
        Assert.Contains("\"Half Day\",\"0\",\"\",\"Sick Leave\",\"No\",", lines[2]);
        Assert.Contains("\"Absent\",\"0\",\"Rejected\",\"\",\"No\",\"Travel\",", lines[3]);
        Assert.Contains("\"Holiday\",\"0\",", lines[4]);
        Assert.Contains("\"Not Processed\",\"0\",\"\",\"\",\"No\",\"\",", lines[5]);
    }

    [Fact]
    public void TheFormRefusesABadDateAReversedRangeAndMoreThan92Days()
    {
        // A slashed date is refused, so dates are posted in year-month-day form.
        Assert.Contains("alert('Select a valid From date.');", Run("02/02/2026", "2026-02-06", "T301", "btnView").Html);
        Assert.Contains("alert('The From date must not be after the To date.');", Run("2026-02-06", "2026-02-02", "T301", "btnView").Html);
        // 4 Apr minus 1 Jan is 93 days, which is over the limit, so no grid row is shown.
        Browser wide = Run("2026-01-01", "2026-04-04", "T301", "btnView");
        Assert.Contains("alert('Select a date range of at most 92 days.');", wide.Html);
        Assert.DoesNotContain("<td>T301</td>", wide.Html);
        // 3 Apr minus 1 Jan is 92 days and is allowed, giving 93 rows because both ends are
        // included.
        Assert.Equal(93, Rows(Run("2026-01-01", "2026-04-03", "T301", "btnView"), "T301"));
    }

    [Fact]
    public void AnotherGroupGets403OnBothPages()
    {
        // A user outside the admin group gets 403 on both report pages.
        Browser employee = Site.SignIn("employee", "Employee@123");
        Assert.Equal(HttpStatusCode.Forbidden, employee.Get(Page).Response.StatusCode);
        Assert.Equal(HttpStatusCode.Forbidden, employee.Get(ZohoConsolidatedAttendanceTests.Page).Response.StatusCode);
    }
}

public class ZohoConsolidatedAttendanceTests
{
    /// <summary>
    /// This is public so the daily tests can check the same page for 403.
    /// </summary>
    public const string Page = "Reports/TA_UI_Report_ZohoConsolidatedAttendance.aspx";
    const string P = "ctl00$BodyContentPH$";

    static Browser Run(string from, string to, string employee, string button)
    {
        Browser browser = Site.Admin().Get(Page);
        return browser.Post(new() { [P + "txtFromDate"] = from, [P + "txtToDate"] = to, [P + "txtEmployeeCode"] = employee }, P + button);
    }

    [Fact]
    public void ViewSumsTheEmployeeDaysAndExportWritesThem()
    {
        Assert.Equal("5 employee-days; 1 with WFO/WFH rule bypassed; 2 with a WFH request; 1 on Zoho leave.",
            Run("2026-02-02", "2026-02-06", "T301", "btnView").Text("ctl00_BodyContentPH_lblSummary"));
        // A rejected request still counts as a request; a pending leave is not leave.
        Assert.Equal("5 employee-days; 1 with WFO/WFH rule bypassed; 1 with a WFH request; 1 on Zoho leave.",
            Run("2026-02-02", "2026-02-06", "ZT302", "btnView").Text("ctl00_BodyContentPH_lblSummary"));

        // A single-day range of 3 Feb gives a header plus one row.
        Browser export = Run("2026-02-03", "2026-02-03", "T301", "btnExport");
        Assert.Contains("filename=ZohoConsolidatedAttendance.csv", string.Join(";", export.Response.Content.Headers.GetValues("Content-Disposition")));
        string[] lines = export.Html.Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        Assert.Equal(2, lines.Length);
        Assert.EndsWith(",\"ShiftCode\",\"ProcessedStatus\",", lines[0]);
        Assert.StartsWith("\"T301\",\"Tara Iyer\",\"ZT301\",", lines[1]);
        // The stored processed status is Absent and the shift is GEN, while the daily record shows
        // WFH for the same day.
        Assert.EndsWith(",\"WFH\",\"1\",\"Approved\",\"\",\"No\",\"WFO/WFH Rule Bypassed\",\"GEN\",\"Absent\",", lines[1]);
    }

    [Fact]
    public void AnInvalidRangeIsRefusedWithItsMessage()
    {
        // A reversed range, an impossible 30 Feb, and 1 Feb 2025 to 3 Feb 2026, which is over a
        // year; each gives the same message and an empty summary.
        foreach (var (from, to) in new[] { ("2026-02-06", "2026-02-02"), ("2026-02-30", "2026-03-01"), ("2025-02-01", "2026-02-03") })
        {
            Browser view = Run(from, to, "T301", "btnView");
            Assert.Equal("Enter a valid date range of up to one year.", view.Text("ctl00_BodyContentPH_lblMessage"));
            Assert.Equal("", view.Text("ctl00_BodyContentPH_lblSummary"));
        }
    }
}
