/*
 * Exercises the Zoho API settings page: saving, validation, the credential and module tests, the
 * checkpoint reset, and access by group. Reset clears every saved setting except the Detailed
 * Attendance switch and restores the module flags. Sql runs statements through the mariadb client
 * on the local socket. Post rebuilds the form as a browser would from the current HTML, so a test
 * changes only the fields it names. Saved chains Reset, a fresh admin load and a save of the three
 * credentials plus any changes, and Alerts and State read what the page reports back.
 */
using System.Diagnostics;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests;

/// <summary>
/// Org Settings - Zoho API against the Zoho stand-in (stubs/zoho/clients.json). Each test starts
/// from no saved settings (the Detailed Attendance switch excepted) and the seeded modules.
/// </summary>
[Collection("ZohoApiSettings")]
public class ZohoApiConfigurationTests
{
    const string Page = "Organization/Settings/ZohoApiConfiguration.aspx";
    /// <summary>
    /// Controls in the page body are posted under this prefix; Post adds it to every change and
    /// button name.
    /// </summary>
    const string P = "ctl00$BodyContentPH$";
    // The module rows as the grid lists them (the header is ctl00).
    const string Attendance = "rptModules$ctl01$btnModTest", Forms = "rptModules$ctl04$btnModTest";

    /// <summary>
    /// IsEnabled takes the boolean of the IN test, so ATTENDANCE, WFH_ONDUTY and FORMS are switched
    /// on and every other module off. Granted scope and token status are cleared. The Detailed
    /// Attendance switch is left for DetailedAttendanceTests, which sets and deletes it itself.
    /// </summary>
    static void Reset() => Sql("DELETE FROM TA_ZohoApiSettings WHERE SettingKey <> 'Zoho_DetailedAttendanceView';"
        + "UPDATE TA_ZohoApiModules SET IsEnabled = ModuleCode IN ('ATTENDANCE', 'WFH_ONDUTY', 'FORMS'), GrantedScope = NULL, TokenStatus = NULL;");

    /// <summary>
    /// Internal so that DetailedAttendanceTests can change settings through the same client.
    /// </summary>
    internal static string Sql(string query)
    {
        // Walks up from the test binary's directory to the first directory holding a file named
        // run, where the .run folder with the database socket lives.
        string root = AppContext.BaseDirectory;
        while (!File.Exists(System.IO.Path.Combine(root, "run"))) root = System.IO.Path.GetDirectoryName(root);
        // -N drops the column-name line and -B gives tab-separated rows, so a two-column select
        // returns text like "7\t1".
        var start = new ProcessStartInfo("mariadb", $"--socket={root}/.run/mysql.sock -u root -N -B ta") { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process process = Process.Start(start);
        process.StandardInput.Write(query);
        process.StandardInput.Close();
        // Output is read to the end before WaitForExit, so a full output pipe cannot block the
        // client. Trim removes the final newline, and a query with no rows returns "".
        string output = process.StandardOutput.ReadToEnd().Trim();
        process.WaitForExit();
        return output;
    }

    /// <summary>
    /// An absent key returns "", which the reset test relies on.
    /// </summary>
    static string Setting(string key) => Sql($"SELECT SettingValue FROM TA_ZohoApiSettings WHERE SettingKey = '{key}';");

    /// <summary>Posts every field as the browser shows it, with the changes (null unticks a check box).</summary>
    static Browser Post(Browser page, string button, params (string Name, string Value)[] changes)
    {
        // Hidden inputs are not collected here; Browser.Post adds them itself from the same HTML.
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(page.Html, "<input [^>]*>"))
        {
            // The leading space in the pattern keeps, for example, an id attribute from matching a
            // search for "d".
            string Attr(string name) { Match a = Regex.Match(m.Value, " " + name + "=\"([^\"]*)\""); return a.Success ? WebUtility.HtmlDecode(a.Groups[1].Value) : null; }
            // Nameless and disabled inputs are skipped, as a browser would skip them.
            if (Attr("name") == null || m.Value.Contains("disabled=")) continue;
            // Text and password boxes post their value, or "" when they have none. Check boxes
            // post "on" only when checked, and other input types post nothing here.
            if (Attr("type") is "text" or "password") fields[Attr("name")] = Attr("value") ?? "";
            else if (Attr("type") == "checkbox" && m.Value.Contains("checked=")) fields[Attr("name")] = "on";
        }
        foreach (Match m in Regex.Matches(page.Html, "<select name=\"([^\"]+)\"(.*?)</select>", RegexOptions.Singleline))
        {
            // A list posts its selected option or, when none is marked, its first option, matching
            // a browser's default.
            Match selected = Regex.Match(m.Groups[2].Value, "<option selected=\"selected\" value=\"([^\"]*)\"");
            fields[m.Groups[1].Value] = (selected.Success ? selected : Regex.Match(m.Groups[2].Value, "<option value=\"([^\"]*)\"")).Groups[1].Value;
        }
        foreach (var (name, value) in changes)
        {
            // A null value removes the field, which is how a browser posts an unticked check box.
            if (value == null) fields.Remove(P + name);
            else fields[P + name] = value;
        }
        return page.Post(fields, P + button);
    }

    /// <summary>
    /// Collects the argument of every alert call on the page, unescaped, one per line; a page
    /// without alerts gives "".
    /// </summary>
    static string Alerts(Browser page) =>
        string.Join("\n", Regex.Matches(page.Html, @"alert\('((?:[^'\\]|\\.)*)'\)").Select(m => Regex.Unescape(m.Groups[1].Value)));

    /// <summary>The text of a state label (it holds its own spans), tags removed.</summary>
    static string State(Browser page, string id) =>
        WebUtility.HtmlDecode(Regex.Replace(Regex.Match(page.Html, "id=\"ctl00_BodyContentPH_" + id + "\">(.*?)</span></div>", RegexOptions.Singleline).Groups[1].Value, "<[^>]+>", " ")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Aggregate((a, b) => a + " " + b);

    static Browser Saved(string client, string secret, string token, params (string, string)[] changes)
    {
        Reset();
        // The credentials come before the spread changes, so a change to the same field overrides
        // them.
        return Post(Site.Admin().Get(Page), "btnSave", [("txtClientId", client), ("txtClientSecret", secret), ("txtRefreshToken", token), .. changes]);
    }

    /// <summary>
    /// These credentials are granted both attendance and forms scopes when tested.
    /// </summary>
    static Browser SavedAttendanceAndForms() => Saved("1000.STANDIN.ATTFORMS", "attforms-secret-1", "1000.rt.attendance-forms");

    [Fact]
    public void FirstLoadBindsTheDefaultsAndListsTheFourVisibleModules()
    {
        // Reset first, so the page shows its defaults rather than values saved by another test.
        Reset();
        Browser page = Site.Admin().Get(Page);
        Assert.Equal("/" + Page, page.Path);
        Assert.Contains("value=\"https://accounts.zoho.com\"", page.Html);
        Assert.Contains("<option selected=\"selected\" value=\"Latest\">", page.Html);
        Assert.Contains("<option selected=\"selected\" value=\"RequestApi\">", page.Html);
        Assert.Equal("No refresh token", State(page, "lblSharedState"));
        // Each module row's test button writes btnModTest twice, in its name and its id, so half
        // the count is the number of rows.
        Assert.Equal(4, Regex.Matches(page.Html, "btnModTest").Count / 2);
        foreach (string name in new[] { "Attendance punches", "WFH - Custom Form", "WFH - On Duty / WFH Request API", "Forms (employee master sync)" })
            Assert.Contains("<td>" + WebUtility.HtmlEncode(name) + "</td>", page.Html);
        Assert.DoesNotContain("<td>Clock IN / OUT push</td>", page.Html);
    }

    [Fact]
    public void SaveRefusesBadValuesWithTheirList()
    {
        // Several bad values and a blank secret are posted together, so every error should be
        // listed in one alert.
        Browser page = Saved("1000.STANDIN.ATTFORMS", "", "1000.rt.attendance-forms",
            ("fld_Zoho_AccountsUrl", "http://accounts.zoho.com"), ("fld_Zoho_PeopleApiUrl", "https://people.example.com/api"),
            ("fld_Zoho_LookbackDays", "-1"), ("fld_Zoho_WFHManualInTime", "25:00"), ("fld_Zoho_InitialFromDate", "01/09/2026"));
        string alert = Alerts(page);
        Assert.StartsWith("Please correct the following:", alert);
        foreach (string error in new[] { "Accounts URL (data centre) must be an https Zoho accounts server", "People API (v1) URL must be an https Zoho URL.",
            "Look-back days must be a whole number (0 or more).", "IN time must be a time in HH:mm (24 hour).",
            "Initial from date needs Attendance API = Entries", "Client Secret is required." })
            Assert.Contains("- " + error, alert);
        // The Client ID was given, so no message may be raised for it.
        Assert.DoesNotContain("Client ID is required.", alert);
        // Nothing is stored when any check fails: the save is all or nothing.
        Assert.Equal("0", Sql("SELECT COUNT(*) FROM TA_ZohoApiSettings WHERE SettingKey <> 'Zoho_DetailedAttendanceView';"));
    }

    [Fact]
    public void SaveStoresTheSettingsTheProtectedSecretAndTheModulesTheSettingsNeed()
    {
        // Entries takes an Initial from date; a Custom Form WFH source without a view needs FORMS too.
        Browser page = Saved("1000.STANDIN.ATTFORMS", "attforms-secret-1", "1000.rt.attendance-forms",
            ("fld_Zoho_ApiMode", "Entries"), ("fld_Zoho_InitialFromDate", "01/09/2026"), ("fld_Zoho_LookbackDays", "7"),
            ("fld_Zoho_WFHSource", "CustomForm"), ("fld_Zoho_EmployeeSyncEnabled", null), ("fld_Zoho_ClockPushEnabled", "on"));
        // The dd/MM/yyyy initial date is stored as yyyy-MM-dd. The secret and refresh token are
        // stored in a form that does not contain the typed text.
        Assert.StartsWith("Zoho API configuration saved.", Alerts(page));
        Assert.Equal("2026-09-01", Setting("Zoho_InitialFromDate"));
        Assert.Equal("7\t1", Sql("SELECT SettingValue, ModifiedBy FROM TA_ZohoApiSettings WHERE SettingKey = 'Zoho_LookbackDays';"));
        Assert.Equal("1000.STANDIN.ATTFORMS", Setting("Zoho_ClientId"));
        string secret = Setting("Zoho_ClientSecret");
        Assert.NotEqual("", secret);
        Assert.DoesNotContain("attforms-secret-1", secret);
        Assert.DoesNotContain("attendance-forms", Setting("Zoho_RefreshToken"));
        Assert.Contains("Saved - leave blank to keep", page.Html);
        Assert.StartsWith("Refresh token saved scope not verified - click Test Credentials changed - run Test (", State(page, "lblSharedState"));
        string Modules() => Sql("SELECT GROUP_CONCAT(ModuleCode, '=', IsEnabled ORDER BY SortOrder) FROM TA_ZohoApiModules;");
        // Modules follow the settings: WFH_FORM on for the Custom Form source, FORMS kept on for
        // it, and ATTENDANCE_PUSH on with the clock push box.
        Assert.Equal("ATTENDANCE=1,WFH_FORM=1,WFH_ONDUTY=0,FORMS=1,ATTENDANCE_PUSH=1", Modules());

        // On Duty, no employee sync and no push; blank secret fields keep the saved ones.
        page = Post(Site.Admin().Get(Page), "btnSave", ("fld_Zoho_WFHSource", "OnDuty"), ("fld_Zoho_ClockPushEnabled", null));
        Assert.StartsWith("Zoho API configuration saved.", Alerts(page));
        // On Duty turns WFH_ONDUTY on and WFH_FORM off. FORMS and the push module go off with
        // employee sync and clock push unticked.
        Assert.Equal("ATTENDANCE=1,WFH_FORM=0,WFH_ONDUTY=1,FORMS=0,ATTENDANCE_PUSH=0", Modules());
        Assert.Equal(secret, Setting("Zoho_ClientSecret"));
    }

    [Fact]
    public void TestRecordsTheGrantedScopeAndAWrongSecretFails()
    {
        // The shared test with the saved credentials records the granted scope and a token status
        // starting with "Connection OK (".
        Browser page = Post(SavedAttendanceAndForms(), "btnTestShared");
        Assert.Equal("Connection OK.\nGranted scope: ZOHOPEOPLE.attendance.ALL,ZOHOPEOPLE.forms.READ", Alerts(page));
        Assert.Equal("ZOHOPEOPLE.attendance.ALL,ZOHOPEOPLE.forms.READ", Setting("Zoho_GrantedScope"));
        Assert.StartsWith("Connection OK (", Setting("Zoho_TokenStatus"));
        Assert.StartsWith("Refresh token saved Granted: ZOHOPEOPLE.attendance.ALL,ZOHOPEOPLE.forms.READ Connection OK (", State(page, "lblSharedState"));

        // A typed secret is tested but not recorded.
        page = Post(page, "btnTestShared", ("txtClientSecret", "wrong-secret"));
        Assert.StartsWith("Connection failed: invalid_client\n\nThe values on screen are not saved yet", Alerts(page));
        Assert.StartsWith("Connection OK (", Setting("Zoho_TokenStatus"));
    }

    [Fact]
    public void ModuleTestCallsItsApiAndFormsFailsForTheAttendanceOnlyClient()
    {
        // Forms selects the module row's test button by its repeater index.
        Browser page = Post(SavedAttendanceAndForms(), Forms);
        Assert.Equal("Forms (employee master sync): API call succeeded. Scope ZOHOPEOPLE.forms.READ is accepted.", Alerts(page));
        Assert.StartsWith("ZOHOPEOPLE.forms.READ\tAPI test OK (", Sql("SELECT GrantedScope, TokenStatus FROM TA_ZohoApiModules WHERE ModuleCode = 'FORMS';"));

        // This client has only the attendance scope, so the Forms module test fails with HTTP 401.
        // The module row then records the scope actually granted and the failure.
        page = Post(Saved("1000.STANDIN.ATTONLY", "attonly-secret-2", "1000.rt.attendance-only"), Attendance);
        Assert.StartsWith("Attendance punches: API call succeeded.", Alerts(page));
        page = Post(page, Forms);
        Assert.StartsWith("Forms (employee master sync): API call failed (needs ZOHOPEOPLE.forms.READ).\nHTTP 401", Alerts(page));
        Assert.Contains("Invalid OAuthScope", Alerts(page));
        Assert.StartsWith("ZOHOPEOPLE.attendance.READ\tAPI test failed: HTTP 401", Sql("SELECT GrantedScope, TokenStatus FROM TA_ZohoApiModules WHERE ModuleCode = 'FORMS';"));
        Assert.Contains("missing ZOHOPEOPLE.forms.READ", page.Html);
    }

    [Fact]
    public void TheCheckpointResetTakesTodayOrEarlier()
    {
        Reset();
        Browser page = Site.Admin().Get(Page);
        // InvariantCulture keeps '/' literal, so the string is dd/MM/yyyy whatever the machine's
        // culture.
        string tomorrow = DateTime.Today.AddDays(1).ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
        // The future date and the yyyy-MM-dd date are both refused, and no last-sync setting is
        // written.
        Assert.Equal("The date cannot be in the future.", Alerts(Post(page, "btnResetCheckpoint", ("txtResetFrom", tomorrow))));
        Assert.Equal("Enter the date to collect again from (DD/MM/YYYY).", Alerts(Post(Site.Admin().Get(Page), "btnResetCheckpoint", ("txtResetFrom", "2026-01-05"))));
        Assert.Equal("", Setting("Zoho_LastSync"));

        // A valid date sets the initial from date, and the last-sync label shows midnight of that
        // date.
        page = Post(Site.Admin().Get(Page), "btnResetCheckpoint", ("txtResetFrom", "05/01/2026"));
        Assert.StartsWith("The next collection cycle will collect again from 05/01/2026.", Alerts(page));
        Assert.Equal("05/01/2026 00:00", State(page, "lblLastSync"));
        Assert.Equal("2026-01-05", Setting("Zoho_InitialFromDate"));
        // A save on the same page keeps the reset date.
        Post(page, "btnSave", ("txtClientId", "1000.STANDIN.ATTFORMS"), ("txtClientSecret", "attforms-secret-1"), ("txtRefreshToken", "1000.rt.attendance-forms"), ("fld_Zoho_ApiMode", "Entries"));
        Assert.Equal("2026-01-05", Setting("Zoho_InitialFromDate"));
    }

    [Fact]
    public void AReadOnlyGroupSeesNoButtonsAndAGroupWithoutViewGoesToTheLandingPage()
    {
        // A read-only group sees the page with no action buttons and with disabled fields.
        Browser reader = Site.SignIn("zohoreader", "Reader@123").Get(Page);
        Assert.Equal("/" + Page, reader.Path);
        foreach (string button in new[] { "btnSave", "btnTestShared", "btnResetCheckpoint", "btnModTest" })
            Assert.DoesNotContain(button, reader.Html);
        Assert.Matches("name=\"ctl00\\$BodyContentPH\\$fld_Zoho_AccountsUrl\"[^>]*disabled=", reader.Html);

        // A group without view rights is redirected to the organization landing page, which still
        // links to this page.
        Browser none = Site.SignIn("zohonone", "None@123").Get(Page);
        Assert.Equal("/Organization/Settings/OrganizationLandingPage.aspx", none.Path);
        Assert.Contains("href=\"ZohoApiConfiguration.aspx\"", none.Html);
    }
}
