/*
 * Calls the report viewer directly with the query strings the report pages build, signed in as
 * admin, and checks the rendered HTML. Rows flattens each plain table row into cells joined by
 * '|', across all tables in document order, so detail rows and totals land in one array. NoFilter
 * supplies the employee filter parameters, and tests edit it with string Replace to set a level,
 * parent level or shift. The expected rows come from the data Site loads from tests/data.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests;

public class ReportViewerTests
{
    const string Viewer = "Reports/TA_UI_Report_ReportViewer.aspx?";
    // The rest of the query string a report page builds when no employee filter is chosen.
    const string NoFilter = "&empid=&shft=0&EmpName=&Level=&EmpCategory=0&EmpType=0&ParentLevelId=0&UserGroupName=SuperAdmin&GradeLevel=&SwipeCard=&Designation=0&Gender=";

    /// <summary>
    /// Each call signs in anew, so no report state carries over between calls.
    /// </summary>
    static string Show(string query) => Site.Admin().Get(Viewer + query).Html;

    // The report's rows, each as its cells joined by '|', the tables one after the other.
    static string[] Rows(string html) => Regex.Matches(html, "<tr><td>(.*?)</td></tr>")
        .Select(m => WebUtility.HtmlDecode(m.Groups[1].Value.Replace("</td><td>", "|"))).ToArray();

    [Fact]
    public void TheAuditTrailShowsTheRowsOfTheDatesTableAndOperation()
    {
        // As the Audit Trail page opens it.
        string html = Show("ReportName=AuditTrail&dtFrom=2026-03-01&dtTo=2026-03-10&empid=0&shft=0&EmpName= &Level= &EmpCategory=0&EmpType=0&ParentLevelId=0"
            + "&UserGroupName=SuperAdmin&GradeLevel=&TableDescription=T5+Device+Master&Operation=Update");
        // The yyyy-MM-dd dates of the query are shown back as dd/MM/yyyy.
        Assert.Contains("<h2 class=\"report-name\">AuditTrail</h2><div class=\"report-dates\">01/03/2026 - 10/03/2026</div>", html);
        Assert.Equal(new[] { "T5 Device Master|Update|T5DEV1|DeviceName|Gate 1|Main Gate|admin|05/03/2026 11:00:00" }, Rows(html));

        // "All" operations; the other table's row and the row after the range stay out.
        string[] all = Rows(Show("ReportName=AuditTrail&dtFrom=2026-03-01&dtTo=2026-03-10&TableDescription=T5+Device+Master&Operation="));
        // With a blank operation, both the Insert and the Update row of that table are kept; the
        // second cell is the operation.
        Assert.Equal(new[] { "Insert", "Update" }, all.Select(r => r.Split('|')[1]));
    }

    [Fact]
    public void WeeklyWorkHoursShowsTheWeekTotalsAndTheDaysWithTheLevelsHeader()
    {
        // Replace sets Level to 551 and ParentLevelId to 550, and the header then shows two level
        // names in turn.
        string html = Show("ReportName=WeeklyWorkHours&dtFrom=2026-03-01&dtTo=2026-03-31" + NoFilter.Replace("&Level=", "&Level=551").Replace("ParentLevelId=0", "ParentLevelId=550"));
        Assert.Contains("<div class=\"report-header\">T5 Industries Ltd</div><div class=\"report-header\">Works</div>", html);
        string[] rows = Rows(html);
        // Weeks from Monday; the office's employee (level 552) is left out.
        Assert.Equal(new[] {
            "T550|Kiran Patil|02/03/2026 00:00:00|2|16.50",
            "T550|Kiran Patil|09/03/2026 00:00:00|1|9.00",
            "T551|Lata Shah|02/03/2026 00:00:00|2|7.50" }, rows.Take(3));
        // Eight rows in all: the three checked above plus later weeks and rows.
        Assert.Equal(8, rows.Length);
        Assert.DoesNotContain("T552", html);
    }

    [Fact]
    public void TheTimeSheetShowsTheDaysOfTheStatusAndNoRecordsGiveTheAlert()
    {
        // Only one day of the month has the Absent status.
        Assert.Equal(new[] { "T551|Lata Shah|03/03/2026 00:00:00|T5B|||0.00|Absent" },
            Rows(Show("ReportName=TimeSheetReport&dtFrom=2026-03-01&dtTo=2026-03-31&Status=Absent" + NoFilter)));

        // With no matching day, the page writes an alert followed by window.close and renders no
        // rows.
        string none = Show("ReportName=TimeSheetReport&dtFrom=2026-03-01&dtTo=2026-03-31&Status=Holiday" + NoFilter);
        Assert.Contains("alert('There is no record.');window.close();", none);
        Assert.Empty(Rows(none));
    }

    [Fact]
    public void RawDataShowsTheDevicesPunchesAndTheLatestVariantEveryDevice()
    {
        // RawDataDashboard=1 with a DeviceId limits the rows to that device's punches, and the
        // report is titled Form 25 Report.
        string html = Show("ReportName=RawData&RawDataDashboard=1&ProcessType=0&DeviceId=T5DEV1&dtFrom=2026-03-01&dtTo=2026-03-10" + NoFilter);
        Assert.Contains("<h2 class=\"report-name\">Form 25 Report</h2>", html);
        Assert.Equal(new[] { "T550|Kiran Patil|02/03/2026 00:00:00|06:01:00|T5DEV1", "T550|Kiran Patil|02/03/2026 00:00:00|14:29:00|T5DEV1" }, Rows(html));

        // Without RawDataDashboard: every device; the punch of 12 March is after the range.
        string[] latest = Rows(Show("ReportName=RawData_Latest&dtFrom=2026-03-01&dtTo=2026-03-10" + NoFilter));
        // The fifth cell is the device, so rows from both devices appear.
        Assert.Equal(new[] { "T5DEV1", "T5DEV1", "T5DEV2" }, latest.Select(r => r.Split('|')[4]));
    }

    [Fact]
    public void TheDailySummaryShowsTheShiftsAndStatusesWithTotalsAndTheDetailsOfAShift()
    {
        // The first three rows come from one table and the last two from another; Rows reads both
        // in order.
        Assert.Equal(new[] { "T5A|Leave|1", "T5A|Present|1", "T5B|Present|1", "T5A|2|8.50", "T5B|1|7.50" },
            Rows(Show("ReportName=Summary&ReportType=SummaryReport&dtFrom=2026-03-02" + NoFilter)));

        // With ReportType=DetailsReport and shft=551, only the matching shift's day detail is
        // listed.
        Assert.Equal(new[] { "T551|Lata Shah|T5B|02/03/2026 14:00:00|02/03/2026 21:30:00|7.50|Present" },
            Rows(Show("ReportName=Summary&ReportType=DetailsReport&dtFrom=2026-03-02" + NoFilter.Replace("shft=0", "shft=551"))));
    }

    [Fact]
    public void AScheduledRunTakesTheSchedulesStoredFilters()
    {
        // Schedule 550: T550~T552 of March; the interactive filters are not in the URL.
        string[] rows = Rows(Show("ReportName=WeeklyWorkHours&ReportType=1&ScheduleId=550"));
        Assert.Equal(new[] { "T550", "T550", "T552" }, rows.Take(3).Select(r => r.Split('|')[0]));
        Assert.DoesNotContain(rows, r => r.StartsWith("T551"));
    }
}
