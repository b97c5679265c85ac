using System.Diagnostics;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests;

/// <summary>
/// The Detailed Attendance page (tests/data/DetailedAttendance.sql: employees T600-T602, April and
/// May 2026). They change the Zoho_DetailedAttendanceView setting, so they share the Zoho API settings tests' collection.
/// </summary>
[Collection("ZohoApiSettings")]
public class DetailedAttendanceTests
{
    const string Page = "Reports/TA_UI_Report_DetailAttendance.aspx";
    const string P = "ctl00$BodyContentPH$";

    static Browser Open(Browser browser, string query = "?Standard=1") => browser.Get(Page + query);

    // The filters of the page with the dates (dd/MM/yyyy) and the employee IDs, when the page shows that box.
    static Dictionary<string, string> Filters(string from, string to, string empIds = null)
    {
        var fields = new Dictionary<string, string> { [P + "txtFromDate"] = from, [P + "txtToDate"] = to };
        if (empIds != null) fields[P + "txtEmpId"] = empIds;
        return fields;
    }

    // A link button's post back.
    static Browser Click(Browser page, string link, Dictionary<string, string> fields = null, string argument = "")
    {
        fields ??= new();
        // The radio buttons' groups are always posted, as a browser posts the checked one.
        fields[P + "ReportType"] = "rbtNormalReport";
        fields.TryAdd(P + "DateFilter", "rbCustom");
        fields["__EVENTTARGET"] = P + link;
        fields["__EVENTARGUMENT"] = argument;
        return page.Post(fields, "__dummy");
    }

    // The grid's data rows, each as its cells joined by '|'; and its group rows, "Caption: value".
    static string[] Rows(string html) => Regex.Matches(html, "<tr data-level=\"\\d+\"[^>]*>(<td>.*?)</tr>")
        .Select(m => WebUtility.HtmlDecode(Regex.Replace(m.Groups[1].Value.Replace("</td><td>", "|"), "<[^>]+>", ""))).ToArray();
    static string[] Groups(string html) => Regex.Matches(html, "<b>(.*?)</b></td></tr>").Select(m => WebUtility.HtmlDecode(m.Groups[1].Value)).ToArray();

    static string Selected(string html, string list) =>
        Regex.Match(html, "name=\"" + Regex.Escape(P + list) + "\".*?<option selected=\"selected\" value=\"([^\"]*)\"", RegexOptions.Singleline).Groups[1].Value;
    static string Value(string html, string box) =>
        WebUtility.HtmlDecode(Regex.Match(html, "value=\"([^\"]*)\"[^>]*name=\"" + Regex.Escape(P + box) + "\"").Groups[1].Value);

    [Fact]
    public void SuperAdminIsSentToTheZohoDailyViewWhenTheSettingIsOn()
    {
        try
        {
            ZohoApiConfigurationTests.Sql("REPLACE INTO TA_ZohoApiSettings (SettingKey, SettingValue) VALUES ('Zoho_DetailedAttendanceView', 'true');");
            Browser admin = Site.Admin();
            Assert.EndsWith("/TA_UI_Report_DetailAttendanceZoho.aspx", admin.Get(Page).Path);
            Assert.EndsWith("/TA_UI_Report_DetailAttendance.aspx", Open(admin).Path);
            // Only SuperAdmin is sent there.
            Assert.EndsWith("/TA_UI_Report_DetailAttendance.aspx", Site.SignIn("individual", "Individual@123").Get(Page).Path);

            ZohoApiConfigurationTests.Sql("UPDATE TA_ZohoApiSettings SET SettingValue = 'false' WHERE SettingKey = 'Zoho_DetailedAttendanceView';");
            Assert.EndsWith("/TA_UI_Report_DetailAttendance.aspx", admin.Get(Page).Path);
        }
        finally
        {
            ZohoApiConfigurationTests.Sql("DELETE FROM TA_ZohoApiSettings WHERE SettingKey = 'Zoho_DetailedAttendanceView';");
        }
    }

    [Fact]
    public void ViewOpensTheViewerWithTheFiltersAndTheDatesAreChecked()
    {
        Browser page = Open(Site.Admin());
        Assert.Equal("T6 Staff", Regex.Match(page.Html, "<option value=\"600\" title=\"([^\"]+)\"").Groups[1].Value);
        Click(page, "btn_View", Filters("01/04/2026", "30/04/2026", "T600"));
        string url = Regex.Match(page.Html, "window.open\\('(TA_UI_Report_ReportViewer.aspx\\?[^']+)'").Groups[1].Value;
        Assert.StartsWith("TA_UI_Report_ReportViewer.aspx?ReportName=DetailedAttendance&dtFrom=2026-04-01&dtTo=2026-04-30&empid=T600&shft=0", url);

        // The viewer shows the report of that URL: one row of T600 for April.
        string report = Site.Admin().Get("Reports/" + url).Html;
        Assert.Contains("<td>T600</td><td>Nina Kulkarni</td>", report);
        Assert.DoesNotContain("T601", report);

        // A To date before the From date, or after today, opens nothing.
        Click(Open(page), "btn_View", Filters("02/04/2026", "01/04/2026"));
        Assert.DoesNotContain("window.open", page.Html);
        Click(page, "btn_View", Filters("01/04/2026", DateTime.Today.AddDays(1).ToString("dd/MM/yyyy")));
        Assert.Contains("The To date cannot be after today.", page.Html);
        Assert.DoesNotContain("window.open", page.Html);
    }

    [Fact]
    public void TheGridShowsTheRowsWithCaptionsZohoCountsAndTheChosenLayout()
    {
        Browser page = Open(Site.Admin());
        Click(page, "lnkbtnGrid", Filters("01/04/2026", "31/05/2026", "T600,T601"));
        Assert.Contains("Detailed Attendance Report : 01/04/2026 - 31/05/2026", page.Html);
        // The leave type and Others columns keep their captions; the padding columns stay hidden.
        Assert.Contains("<th>PayDays</th><th>TotalDays</th><th>T6CL</th><th>Others</th><th>WfhDays</th><th>BypassDays</th><th>ZohoLeaveDays</th></tr>", page.Html);
        // Layout 0 groups by month. T600: 2 WFH days, one of them bypassed, and a leave; T601: a Zoho leave.
        Assert.Equal(new[] { "Month: 2026-04", "Month: 2026-05" }, Groups(page.Html));
        Assert.Equal(new[] {
            "T600|Nina Kulkarni||T6 Engineer|T6 Staff|T6 Permanent|T6 Day|2|0|1|0|1|0|0|0|17.00|1.00|0.00|0.00|1.00|4|30|1|0|2|1|1",
            "T601|Omkar Joshi||T6 Engineer|T6 Staff|T6 Permanent|T6 Day|1|1|0|0|0|0|1|0|7.50|0.00|0.00|0.00|0.00|1|30|0|0|0|0|1",
            "T600|Nina Kulkarni||T6 Engineer|T6 Staff|T6 Permanent|T6 Night|1|0|0|0|0|0|0|0|8.00|0.00|0.00|0.00|0.00|1|31|0|0|2|1|1" }, Rows(page.Html));

        // Layout 3: employee, month, shift.
        Click(page, "gvData", argument: "3");
        Assert.Equal(new[] { "Employee Id: T600", "Month: 2026-04", "Shift Name: T6 Day", "Month: 2026-05", "Shift Name: T6 Night",
            "Employee Id: T601", "Month: 2026-04", "Shift Name: T6 Day" }, Groups(page.Html));

        // Clear takes the grid away; a period without records gives the alert.
        Click(page, "lnbtnClear");
        Assert.Empty(Rows(page.Html));
        Click(page, "lnkbtnGrid", Filters("01/06/2026", "30/06/2026", "T600"));
        Assert.Contains("alert('There is no record.');", page.Html);
        Assert.Empty(Rows(page.Html));
    }

    [Fact]
    public void TheGridExportsToXlsxAndPdfAndExportGoesToTheExcelPage()
    {
        Browser page = Open(Site.Admin());
        Click(page, "lnkbtnGrid", Filters("01/04/2026", "30/04/2026", "T600"));
        Browser xlsx = Click(page, "lnktbnexcel");
        using (var zip = new ZipArchive(new MemoryStream(xlsx.Response.Content.ReadAsByteArrayAsync().Result)))
        {
            string sheet = string.Concat(zip.Entries.Where(e => e.FullName.StartsWith("xl/")).Select(e => new StreamReader(e.Open()).ReadToEnd()));
            Assert.Contains("Nina Kulkarni", sheet);
            Assert.Contains("BypassDays", sheet);
        }
        Browser pdf = Click(Open(page), "lnkbtnGrid", Filters("01/04/2026", "30/04/2026", "T600"));
        byte[] bytes = Click(pdf, "lnkbtnpdf").Response.Content.ReadAsByteArrayAsync().Result;
        Assert.StartsWith("%PDF", Encoding.Latin1.GetString(bytes));
        // Its text, as a PDF reader takes it out (pdftotext, of poppler-utils).
        using (Process reader = Process.Start(new ProcessStartInfo("pdftotext", "- -") { RedirectStandardInput = true, RedirectStandardOutput = true }))
        {
            reader.StandardInput.BaseStream.Write(bytes);
            reader.StandardInput.Close();
            string text = reader.StandardOutput.ReadToEnd();
            reader.WaitForExit();
            Assert.Contains("Nina Kulkarni", text);
            Assert.Contains("BypassDays", text);
        }

        Browser excel = Click(Open(Site.Admin()), "btn_Export", Filters("01/04/2026", "30/04/2026", "T601"));
        Assert.EndsWith("/Excel_Export.aspx", excel.Path);
        Assert.Contains("filename=DetailedAttendance.xls", excel.Response.Content.Headers.GetValues("Content-Disposition").Single());
        Assert.Contains("<th colspan='28'>Detailed Attendance : 01/04/2026 - 30/04/2026</th>", excel.Html);
        Assert.Contains("<td>T601</td><td>Omkar Joshi</td>", excel.Html);
        Assert.Contains("<td>0</td><td>0</td><td>1</td></tr>", excel.Html);
    }

    [Fact]
    public void AnEmailScheduleSavesTheFiltersRestoresThemAndLoadsAStoredSchedule()
    {
        Browser page = Open(Site.Admin(), "?Source=Email");
        Assert.DoesNotContain("ctl00$BodyContentPH$txtFromDate", page.Html);
        Assert.DoesNotContain("ctl00$BodyContentPH$btn_View", page.Html);
        Click(page, "btnSave", new() { [P + "txtEmpId"] = "T600,T601", [P + "ddlEmpCatagory"] = "600", [P + "ddlGender"] = "F" });
        Assert.Contains("getElementById('ctl00_BodyContentPH_hdnFilters').value='@fromDat= Duration_From ,@ToDat= Duration_To ,@empId=T600~T601,", page.Html);
        Assert.Contains("@EmployeeCategory=600,@EmployeeType=0,@ParentId=0,@DesignationID=0,@EmpAutoId=0,@Gender=F'", page.Html);

        // The next opening restores them.
        Open(page, "?Source=Email");
        Assert.Equal("T600,T601", Value(page.Html, "txtEmpId"));
        Assert.Equal("600", Selected(page.Html, "ddlEmpCatagory"));
        Assert.Equal("F", Selected(page.Html, "ddlGender"));

        // A stored schedule, in a session with nothing saved.
        string html = Open(Site.Admin(), "?Source=Email&ScheduleId=600").Html;
        Assert.Equal("T600,T601", Value(html, "txtEmpId"));
        Assert.Equal("S600", Value(html, "txtSwipeCard"));
        Assert.Equal("600", Selected(html, "ddlEmpType"));
        Assert.Equal("600", Selected(html, "ddlDesignation"));
        Assert.Equal("F", Selected(html, "ddlGender"));
    }

    [Fact]
    public void AnIndividualUserSeesOnlyTheirOwnRecord()
    {
        Browser page = Open(Site.SignIn("individual", "Individual@123"), "");
        Assert.DoesNotContain("txtEmpId", page.Html);
        Assert.DoesNotContain("txtSwipeCard", page.Html);
        Click(page, "lnkbtnGrid", Filters("01/04/2026", "31/05/2026"));
        Assert.Equal(new[] { "T601" }, Rows(page.Html).Select(r => r.Split('|')[0]));
        Click(page, "btn_View", Filters("01/04/2026", "30/04/2026"));
        Assert.Contains("&empid=T601&", page.Html);

        // Another user's grid, loaded in the meantime, stays theirs: a layout change shows this user's rows.
        Click(Open(Site.Admin()), "lnkbtnGrid", Filters("01/04/2026", "31/05/2026", "T600,T601"));
        Click(page, "gvData", argument: "0");
        Assert.Equal(new[] { "T601" }, Rows(page.Html).Select(r => r.Split('|')[0]));

        // A group without rights on the page goes back to the reports page.
        Assert.EndsWith("/ReportsLandingPage.aspx", Open(Site.SignIn("employee", "Employee@123"), "").Path);
    }
}
