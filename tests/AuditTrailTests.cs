/*
 * Drives the Audit Trail report page through a signed-in Browser from Site. A GET loads the form,
 * and View posts it back with the chosen table, operation and dates by pressing btn_View. The
 * tests read the returned HTML with regular expressions: Options turns a drop-down into
 * "value=text" strings, the window.open call carries the viewer URL, and alert calls or the
 * validation summary carry refusals. Dates are written dd/MM/yyyy through Day.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests;

public class AuditTrailTests
{
    const string Page = "Reports/TA_UI_Report_AuditTrail.aspx";
    /// <summary>
    /// Name prefix of the controls in the page body. Posted field names are P plus the control ID,
    /// and element ids use the same path with underscores, as in
    /// ctl00_BodyContentPH_lblAuditTrailReport.
    /// </summary>
    const string P = "ctl00$BodyContentPH$";

    /// <summary>
    /// The '/' in a custom .NET format is the current culture's date separator, so these strings
    /// match the page only under a culture that uses '/'.
    /// </summary>
    static string Day(DateTime date) => date.ToString("dd/MM/yyyy");

    // The options of a drop-down list as "value=text".
    static List<string> Options(Browser browser, string list)
    {
        // The lazy match with Singleline spans lines and stops at the first closing select tag.
        // Regex.Escape keeps the '$' signs in the control name literal.
        string select = Regex.Match(browser.Html, "<select name=\"" + Regex.Escape(P + list) + "\".*?</select>", RegexOptions.Singleline).Value;
        // Values and texts are HTML-decoded, so an option whose text is encoded as Holiday &amp;
        // Leave Master compares as "Holiday & Leave Master=Holiday & Leave Master". An option with
        // an empty value gives "=All".
        return Regex.Matches(select, "<option[^>]*value=\"([^\"]*)\"[^>]*>([^<]*)</option>")
            .Select(m => WebUtility.HtmlDecode(m.Groups[1].Value) + "=" + WebUtility.HtmlDecode(m.Groups[2].Value)).ToList();
    }

    /// <summary>
    /// Each call signs in anew as admin and loads the page first, so the post carries that page's
    /// own hidden fields.
    /// </summary>
    static Browser View(string table, string operation, string from, string to)
    {
        // A browser also posts the checked date-filter radio button.
        Browser browser = Site.Admin().Get(Page);
        // The typed from and to dates still decide the result: the viewer URL test expects exactly
        // the typed dates, even though rbThisMonth is posted.
        return browser.Post(new() { [P + "ddlTableName"] = table, [P + "ddlOperation"] = operation, [P + "txtFromDate"] = from, [P + "txtToDate"] = to, [P + "DateFilter"] = "rbThisMonth" }, P + "btn_View");
    }

    [Fact]
    public void ThePageListsTheAuditTablesOnceEachAfterAllWithThisMonthsDates()
    {
        Browser page = Site.Admin().Get(Page);
        // An unchanged path shows the admin was not redirected away from the report.
        Assert.Equal("/" + Page, page.Path);
        Assert.Equal("Audit Trail Report", page.Text("ctl00_BodyContentPH_lblAuditTrailReport"));

        List<string> tables = Options(page, "ddlTableName");
        // The blank "All" entry must come first. The filter below then keeps only the three
        // expected tables, so the equality checks that each appears once and in this order,
        // whatever other tables the list holds.
        Assert.Equal("=All", tables[0]);
        List<string> mine = tables.Where(t => t is "Employee Master=Employee Master" or "Holiday & Leave Master=Holiday & Leave Master" or "Shift Master=Shift Master").ToList();
        Assert.Equal(new[] { "Employee Master=Employee Master", "Holiday & Leave Master=Holiday & Leave Master", "Shift Master=Shift Master" }, mine);
        Assert.Equal(new[] { "=All", "Insert=Insert", "Update=Update", "Delete=Delete" }, Options(page, "ddlOperation"));

        // The from box defaults to the first of the current month and the to box to today; on 17
        // March 2026 they would read 01/03/2026 and 17/03/2026.
        Assert.Contains("value=\"" + Day(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1)) + "\"", Regex.Match(page.Html, "<input[^>]*txtFromDate[^>]*>").Value);
        Assert.Contains("value=\"" + Day(DateTime.Today) + "\"", Regex.Match(page.Html, "<input[^>]*txtToDate[^>]*>").Value);
        Assert.Contains("value=\"DD/MM/YYYY\"", Regex.Match(page.Html, "<input[^>]*Hidden1[^>]*>").Value);
    }

    [Fact]
    public void ViewWritesTheViewerUrlWithTheEncodedFilters()
    {
        Browser view = View("Holiday & Leave Master", "Delete", "01/01/2026", "31/01/2026");
        // Captures the first argument of window.open as a single-quoted script string that may
        // hold backslash escapes. Regex.Unescape then removes those escapes before the URL is
        // compared.
        Match open = Regex.Match(view.Html, @"window\.open\('((?:[^'\\]|\\.)*)','',");
        Assert.True(open.Success, view.Html);
        // The dd/MM/yyyy inputs come back as yyyy-MM-dd, and the table name is form-encoded, so
        // "Holiday & Leave Master" becomes Holiday+%26+Leave+Master.
        Assert.Equal("TA_UI_Report_ReportViewer.aspx?ReportName=AuditTrail&dtFrom=2026-01-01&dtTo=2026-01-31"
            + "&empid=0&shft=0&EmpName= &Level= &EmpCategory=0&EmpType=0&ParentLevelId=0&UserGroupName=SuperAdmin"
            + "&GradeLevel=&TableDescription=Holiday+%26+Leave+Master&Operation=Delete", Regex.Unescape(open.Groups[1].Value));

        // "All" in both lists sends blank filters.
        Assert.Contains("TableDescription=&Operation=", Regex.Unescape(Regex.Match(View("", "", Day(DateTime.Today), Day(DateTime.Today)).Html, @"window\.open\('((?:[^'\\]|\\.)*)'").Groups[1].Value));
    }

    [Fact]
    public void DatesAfterTodayOrToBeforeFromAreRefusedWithTheirMessage()
    {
        // The three cases are: a from date of tomorrow; a to date of tomorrow after a valid from
        // date; and a to date one day before the from date. Each must give its own alert and open
        // no viewer.
        foreach (var (from, to, message) in new[] {
            (Day(DateTime.Today.AddDays(1)), Day(DateTime.Today.AddDays(1)), "The From date cannot be after today."),
            (Day(DateTime.Today.AddDays(-3)), Day(DateTime.Today.AddDays(1)), "The To date cannot be after today."),
            (Day(DateTime.Today.AddDays(-3)), Day(DateTime.Today.AddDays(-4)), "The To date must be on or after the From date.") })
        {
            Browser view = View("", "", from, to);
            Assert.Contains("alert('" + message + "');", view.Html);
            Assert.DoesNotContain("window.open(", view.Html);
        }

        // A blank from date is caught by the validation summary rather than by an alert.
        Browser blank = View("", "", "", "01/01/2026");
        Assert.StartsWith("Please select the From date.", blank.Text("ctl00_BodyContentPH_ValidationSummary1"));
        Assert.DoesNotContain("window.open(", blank.Html);
    }

    [Fact]
    public void AGroupWithoutRightsOnThePageGoesToTheLandingPage()
    {
        // This user signs in successfully, but the page redirects them, so the final path is the
        // landing page's.
        Browser employee = Site.SignIn("employee", "Employee@123");
        Assert.Equal("/Reports/ReportsLandingPage.aspx", employee.Get(Page).Path);
    }
}
